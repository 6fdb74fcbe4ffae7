/*
 * Turns values into bytes and back. A message built with no bytes writes into a growing stream. A
 * message built from bytes reads them with a cursor that every read moves forward, so fields must
 * be read in the order they were written. Write and Read branch on the same types and call
 * themselves for lists and nested objects. Reads that run past the end give 0, an empty string or
 * the value already in place, and do not throw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

/// <summary>
/// The game's own binary message format, used for requests, replies and local files. Values are written one
/// after another and read back in the same order: int 4 bytes (big-endian), string as its UTF-8 byte count and
/// bytes, a list as its count and items, an object as its public fields in declaration order.
/// </summary>
public class MessageData
{
    /// <summary>
    /// A message is either for writing or for reading. The Add methods use only writer, and the Get
    /// methods use only data.
    /// </summary>
    private readonly MemoryStream writer;
    private readonly byte[] data;
    /// <summary>
    /// The read cursor, shared by every Get and Read call.
    /// </summary>
    private int position;

    public MessageData()
    {
        writer = new MemoryStream();
    }

    public MessageData(byte[] bytes)
    {
        // Null becomes an empty array, so each read gives its default value.
        data = bytes ?? new byte[0];
    }

    public static MessageData CreateMessage(byte[] bytes)
    {
        return new MessageData(bytes);
    }

    public void AddInt(int value)
    {
        // Each shift followed by a byte cast keeps 8 bits, so 258 is written as 00 00 01 02.
        writer.Write(new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value }, 0, 4);
    }

    public void AddString(string value)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
        // The length counts bytes, not characters, so "é" gives a length of 2.
        AddInt(bytes.Length);
        writer.Write(bytes, 0, bytes.Length);
    }

    /// <summary>
    /// Writes a list (its count, then each item) or an object (its public fields in order).
    /// </summary>
    public void AddObject(object value)
    {
        // A null value goes down the object branch as a plain object, which has no fields, so
        // nothing is written.
        Write(value, value == null ? typeof(object) : value.GetType(), 0);
    }

    public byte[] ToDataBytes()
    {
        // A reading message hands back a copy of its bytes, so the caller cannot change what is
        // still to be read.
        return writer != null ? writer.ToArray() : (byte[])data.Clone();
    }

    /// <summary>
    /// Reads the next int; 0 when the message has no more bytes.
    /// </summary>
    public int GetInt()
    {
        // With fewer than 4 bytes left, the cursor jumps to the end, so every later read also
        // stops.
        if (position + 4 > data.Length)
        {
            position = data.Length;
            return 0;
        }
        // The first byte lands in the sign bit, so FF FF FF FF reads as -1.
        int value = data[position] << 24 | data[position + 1] << 16 | data[position + 2] << 8 | data[position + 3];
        position += 4;
        return value;
    }

    public string GetString()
    {
        int length = GetInt();
        if (length <= 0 || position + length > data.Length)
        {
            return string.Empty;
        }
        string value = Encoding.UTF8.GetString(data, position, length);
        position += length;
        return value;
    }

    /// <summary>
    /// Fills a list (it is cleared, then filled) or the fields of an object in place, reading from where the
    /// message stands.
    /// </summary>
    public void Pakcet2Object(object target)
    {
        if (target is IList list)
        {
            list.Clear();
            Type element = ElementType(target.GetType());
            int count = GetInt();
            // The loop stops when the bytes run out, even if the count read is larger.
            for (int i = 0; i < count && position < data.Length; i++)
            {
                list.Add(Read(element, null));
            }
            return;
        }
        foreach (FieldInfo field in Fields(target.GetType()))
        {
            // Fields left over when the data ends keep their current values.
            if (position >= data.Length)
            {
                return;
            }
            // The current value is passed in so nested objects and lists are filled in place
            // instead of replaced.
            field.SetValue(target, Read(field.FieldType, field.GetValue(target)));
        }
    }

    private static IEnumerable<FieldInfo> Fields(Type type)
    {
        var chain = new List<Type>();
        for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
        {
            // Inserting at the front puts base types first, so a Base field is read before a
            // Derived field.
            chain.Insert(0, t);
        }
        foreach (Type t in chain)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
            {
                // Readonly and NonSerialized fields are skipped both when writing and when
                // reading, which keeps the two sides in step.
                if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)))
                {
                    yield return f;
                }
            }
        }
    }

    private static Type ElementType(Type listType)
    {
        return listType.IsArray ? listType.GetElementType() : listType.GetGenericArguments()[0];
    }

    private void Write(object value, Type type, int depth)
    {
        if (type == typeof(int) || type.IsEnum)
        {
            AddInt(value == null ? 0 : Convert.ToInt32(value));
        }
        else if (type == typeof(string))
        {
            AddString((string)value);
        }
        else if (type == typeof(bool))
        {
            AddInt(value != null && (bool)value ? 1 : 0);
        }
        else if (type == typeof(float))
        {
            AddInt(BitConverter.SingleToInt32Bits(value == null ? 0f : (float)value));
        }
        else if (type == typeof(long) || type == typeof(double))
        {
            // A 64-bit value is written as two ints, the high word first.
            long bits = type == typeof(long) ? (value == null ? 0L : (long)value) : BitConverter.DoubleToInt64Bits(value == null ? 0d : (double)value);
            AddInt((int)(bits >> 32));
            AddInt((int)bits);
        }
        else if (type == typeof(byte))
        {
            // A byte takes one byte of the message, not four.
            writer.WriteByte(value == null ? (byte)0 : (byte)value);
        }
        else if (typeof(IList).IsAssignableFrom(type))
        {
            IList list = value as IList;
            AddInt(list == null ? 0 : list.Count);
            if (list != null)
            {
                Type element = ElementType(type);
                foreach (object item in list)
                {
                    Write(item, element, depth + 1);
                }
            }
        }
        else if (value != null || depth < 8)
        {
            // A null nested object is written as the fields of a newly made one, down to depth 8,
            // so a type that contains itself still ends. A default constructor is needed.
            object target = value ?? Activator.CreateInstance(type);
            foreach (FieldInfo field in Fields(target.GetType()))
            {
                Write(field.GetValue(target), field.FieldType, depth + 1);
            }
        }
    }

    private object Read(Type type, object existing)
    {
        if (type == typeof(int))
        {
            return GetInt();
        }
        if (type.IsEnum)
        {
            return Enum.ToObject(type, GetInt());
        }
        if (type == typeof(string))
        {
            return GetString();
        }
        if (type == typeof(bool))
        {
            return GetInt() != 0;
        }
        if (type == typeof(float))
        {
            return BitConverter.Int32BitsToSingle(GetInt());
        }
        if (type == typeof(long) || type == typeof(double))
        {
            // Casting the low word to uint stops its sign from filling the high bits. A low word
            // of -1 would otherwise turn the whole value into -1.
            long bits = (long)GetInt() << 32 | (uint)GetInt();
            return type == typeof(long) ? (object)bits : BitConverter.Int64BitsToDouble(bits);
        }
        if (type == typeof(byte))
        {
            return position < data.Length ? data[position++] : (byte)0;
        }
        if (type.IsArray)
        {
            int count = GetInt();
            // The length is clamped to the bytes left and to zero or more, so a count of 1000 with
            // 10 bytes left makes 10 elements.
            Array array = Array.CreateInstance(type.GetElementType(), Math.Max(0, Math.Min(count, data.Length - position)));
            for (int i = 0; i < array.Length; i++)
            {
                array.SetValue(Read(type.GetElementType(), null), i);
            }
            return array;
        }
        // Generic lists come here too, and Pakcet2Object fills them as an IList.
        object target = existing ?? Activator.CreateInstance(type);
        Pakcet2Object(target);
        return target;
    }
}
