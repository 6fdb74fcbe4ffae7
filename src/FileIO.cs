using System.IO;
using UnityEngine;

/// <summary>
/// The writable data folder of the game.
/// </summary>
public static class AssetPath
{
    public static string filepath
    {
        get { return Application.persistentDataPath; }
    }
}

/// <summary>
/// Reads and writes whole files in one folder (the data folder unless another is given).
/// </summary>
public class FileIO
{
    private readonly string folder;

    public FileIO() : this(AssetPath.filepath)
    {
    }

    public FileIO(string folder)
    {
        this.folder = folder;
        Directory.CreateDirectory(folder);
    }

    public bool HasFile(string name)
    {
        return File.Exists(Path.Combine(folder, name));
    }

    public byte[] ReadFile(string name)
    {
        return File.ReadAllBytes(Path.Combine(folder, name));
    }

    public void SaveFile(string name, byte[] bytes)
    {
        File.WriteAllBytes(Path.Combine(folder, name), bytes);
    }

    public void DeleteFile(string name)
    {
        File.Delete(Path.Combine(folder, name));
    }
}
