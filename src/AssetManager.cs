/*
 * A lazily created singleton, reached through Instance, wraps Resources.Load for each asset type.
 * The one-argument loaders use the path as given, while the others send name and path through
 * PathOf, which treats a null path like an empty one.
 */
using UnityEngine;

/// <summary>
/// Loads art, sounds, prefabs and text assets from Resources by path (the name when the path is empty).
/// </summary>
public class AssetManager
{
    private static AssetManager instance;

    public static AssetManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new AssetManager();
            }
            return instance;
        }
    }

    private static string PathOf(string name, string path)
    {
        return string.IsNullOrEmpty(path) ? name : path;
    }

    public Sprite LoadSprite(string name, string path)
    {
        return Resources.Load<Sprite>(PathOf(name, path));
    }

    public AudioClip LoadAudioClip(string path)
    {
        return Resources.Load<AudioClip>(path);
    }

    public AudioClip LoadAudioClip(string name, string path)
    {
        return Resources.Load<AudioClip>(PathOf(name, path));
    }

    public GameObject LoadGameObject(string name, string path)
    {
        return Resources.Load<GameObject>(PathOf(name, path));
    }

    public string LoadText(string path)
    {
        TextAsset asset = Resources.Load<TextAsset>(path);
        // A missing text asset gives an empty string instead of null, so callers can use the
        // result directly.
        return asset == null ? string.Empty : asset.text;
    }
}
