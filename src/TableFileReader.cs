/*
 * Reads tab-separated text tables from Resources into lists of row objects by reflection,
 * converting each cell with a TextTableAnalystd. The reader is a lazily created singleton that
 * caches each row type's parsed rows, so a table is parsed once per run. Every call returns a new
 * List over the cached objects. Adding or removing entries leaves the cache untouched, but the row
 * objects themselves are shared by all callers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Turns a table cell into a value of a field's type; lists are written "a|b|c", tag/value pairs "tag:value".
/// </summary>
public interface ITableAnalystd
{
    object Convert2List(Type type, string value);
}

/// <summary>
/// Loads the data tables: Resources/Table/&lt;RowType&gt;.txt, tab-separated, the first line naming the row class's
/// fields; one row object a line.
/// </summary>
public class TableFileReader
{
    private static TableFileReader instance;
    private readonly ITableAnalystd analystd = new TextTableAnalystd();
    private readonly Dictionary<Type, IList> cache = new Dictionary<Type, IList>();

    public static TableFileReader Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new TableFileReader();
            }
            return instance;
        }
    }

    public ITableAnalystd GetCurrentAnalystd()
    {
        return analystd;
    }

    /// <summary>
    /// The rows of the table named after T (or after the given type); an absent table gives an empty list.
    /// </summary>
    public List<T> LoadToBean<T>(Type type = null)
    {
        // Objects of rowType must be assignable to T, or adding them to the List<T> fails.
        Type rowType = type ?? typeof(T);
        if (!cache.TryGetValue(rowType, out IList rows))
        {
            rows = new List<T>();
            TextAsset asset = Resources.Load<TextAsset>("Table/" + rowType.Name);
            if (asset != null)
            {
                // Removing '\r' lets files with Windows line endings split like Unix ones;
                // stripping the byte-order mark lets the first column name match its field.
                string[] lines = asset.text.Replace("\r", string.Empty).Split('\n');
                string[] header = lines[0].TrimStart('\uFEFF').Split('\t');
                for (int i = 1; i < lines.Length; i++)
                {
                    // Blank and whitespace-only lines make no row.
                    if (lines[i].Trim().Length == 0)
                    {
                        continue;
                    }
                    string[] cells = lines[i].Split('\t');
                    object row = Activator.CreateInstance(rowType);
                    // Cells match columns by position, up to the shorter of header and row.
                    // Columns naming no public field are ignored, and empty cells leave the field
                    // at its default.
                    for (int c = 0; c < header.Length && c < cells.Length; c++)
                    {
                        FieldInfo field = rowType.GetField(header[c].Trim());
                        if (field != null && cells[c].Length > 0)
                        {
                            // A cell that fails to convert throws out of LoadToBean before the
                            // cache is set, so the next call parses the table again.
                            field.SetValue(row, analystd.Convert2List(field.FieldType, cells[c]));
                        }
                    }
                    rows.Add(row);
                }
            }
            // A missing table is cached as empty too, so it stays empty for the rest of the run.
            cache[rowType] = rows;
        }
        // A fresh list each time; the cached list itself never leaves this method.
        return new List<T>((IEnumerable<T>)rows);
    }
}

public class TextTableAnalystd : ITableAnalystd
{
    /// <summary>
    /// Dispatches on the field's exact type. In strings, a literal backslash-n becomes a newline.
    /// Numbers parse in the invariant culture, so "1.5" reads the same on every device locale. bool
    /// is true for "1" or "true" in any letter case and false for anything else. Any other type
    /// throws NotSupportedException.
    /// </summary>
    public object Convert2List(Type type, string value)
    {
        if (type == typeof(string))
        {
            return value.Replace("\\n", "\n");
        }
        if (type == typeof(int))
        {
            return int.Parse(value, CultureInfo.InvariantCulture);
        }
        if (type == typeof(float))
        {
            return float.Parse(value, CultureInfo.InvariantCulture);
        }
        if (type == typeof(bool))
        {
            return value == "1" || value.ToLower() == "true";
        }
        if (type == typeof(List<MetaValue>))
        {
            var list = new List<MetaValue>();
            foreach (string item in value.Split('|'))
            {
                int colon = item.IndexOf(':');
                // Each '|' part splits at its first colon: "speed:2|dir" gives (speed, 2) and
                // (dir, dir).
                list.Add(colon < 0 ? new MetaValue(item, item) : new MetaValue(item.Substring(0, colon), item.Substring(colon + 1)));
            }
            return list;
        }
        if (type == typeof(List<float>))
        {
            var list = new List<float>();
            foreach (string item in value.Split('|'))
            {
                list.Add(float.Parse(item, CultureInfo.InvariantCulture));
            }
            return list;
        }
        if (type == typeof(List<int>))
        {
            var list = new List<int>();
            foreach (string item in value.Split('|'))
            {
                list.Add(int.Parse(item, CultureInfo.InvariantCulture));
            }
            return list;
        }
        throw new NotSupportedException("No table conversion to " + type.Name);
    }
}
