/*
 * Defines the contract for a message of named fields: subclasses store typed values under string
 * keys through the Put methods and read them back through the matching Get methods, with the
 * protected datas dictionary as per-instance storage.
 */
using libx;
using System.Collections.Generic;
using UnityEngine;
using Utils;
using UnityEngine.Networking;

public abstract class AMessageStruct
{
    public string messageName;
    public MessageCacheType messageType;

    public abstract void PutString(string name, string value);
    public abstract void PutInt(string name, int value);
    public abstract void PutBool(string name, bool value);
    public abstract void PutByte(string name, byte value);
    public abstract void PutFloat(string name, float value);
    /// <summary>
    /// Values are unsigned 16-bit, so the range is 0 to 65535.
    /// </summary>
    public abstract void PutShort(string name, ushort value);
    public abstract void PutList<T>(string name, List<T> value);
    public abstract void PutMessageStruct(string name, MessageStruct mb);

    public abstract string GetString(string name);
    public abstract int GetInt(string name);
    public abstract bool GetBool(string name);
    public abstract byte GetByte(string name);
    public abstract float GetFloat(string name);
    public abstract ushort GetShort(string name);
    public abstract List<T> GetList<T>(string name);
    /// <summary>
    /// Returns the list as object, for callers that don't know its element type.
    /// </summary>
    public abstract object GetList(string name);
    public abstract MessageStruct GetMessageStruce(string name);
    /// <summary>
    /// Each instance gets its own dictionary, keyed by field name.
    /// </summary>
    protected Dictionary<string, object> datas = new Dictionary<string, object>();
}
