using System;

/// <summary>
/// A (tag, value) pair: the entries of the local key/value files, of item parameters and of level settings.
/// </summary>
[Serializable]
public class MetaValue
{
    public string tag;
    public string value;

    public MetaValue()
    {
    }

    public MetaValue(string tag, string value)
    {
        this.tag = tag;
        this.value = value;
    }
}
