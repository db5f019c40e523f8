/*
 * Turns the text of one table cell into the value Common.LoadLocalCSV stores for the cell's
 * schema type: numbers (an empty cell reads as 0), flags ("1" or "true" is set, anything else is not), lists split by the
 * schema's first separator, nested lists split by the first and then the second separator,
 * vectors, and colours written as 0-255 components (alpha 255 when left off). Numbers use the
 * invariant culture, so a table reads the same on every machine.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

public class CommonHolder
{
    public static string GetString(object value)
    {
        if (value == null)
        {
            return string.Empty;
        }
        return value.ToString();
    }

    public static int GetInt32(object value)
    {
        string text = GetString(value).Trim();
        if (text.Length == 0)
        {
            return 0;
        }
        return int.Parse(text, NumberStyles.Integer, CultureInfo.InvariantCulture);
    }

    public static byte GetByte(object value)
    {
        string text = GetString(value).Trim();
        if (text.Length == 0)
        {
            return 0;
        }
        return byte.Parse(text, NumberStyles.Integer, CultureInfo.InvariantCulture);
    }

    public static float GetSingle(object value)
    {
        string text = GetString(value).Trim();
        if (text.Length == 0)
        {
            return 0f;
        }
        return float.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
    }

    public static bool GetBoolean(object value)
    {
        string text = GetString(value).Trim();
        return text.Equals("1") || text.Equals("true", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Splits a cell into its non-empty parts; with no separator the whole cell is one part.
    /// </summary>
    private static string[] Split(string text, char[] split)
    {
        text = text.Trim();
        if (text.Length == 0)
        {
            return new string[0];
        }
        if (split == null || split.Length == 0)
        {
            return new string[] { text };
        }
        return text.Split(split, StringSplitOptions.RemoveEmptyEntries);
    }

    /// <summary>
    /// Each part of a cell (see Split), converted.
    /// </summary>
    private static List<T> TransList<T>(object value, char[] split, Func<string, T> convert)
    {
        List<T> list = new List<T>();
        foreach (string part in Split(GetString(value), split))
        {
            list.Add(convert(part));
        }
        return list;
    }

    public static List<int> TransStrToIntList(object value, char[] split)
    {
        return TransList(value, split, part => GetInt32(part));
    }

    public static List<string> TransStrToStringList(object value, char[] split)
    {
        return TransList(value, split, part => part.Trim());
    }

    public static List<float> TransStrToFloatList(object value, char[] split)
    {
        return TransList(value, split, part => GetSingle(part));
    }

    public static List<byte> TransStrToByteList(object value, char[] split)
    {
        return TransList(value, split, part => GetByte(part));
    }

    public static List<BaseIntContent> TransStrToListIntClass(object value, char[] split1, char[] split2)
    {
        return TransList(value, split1, group => new BaseIntContent { list = TransStrToIntList(group, split2) });
    }

    public static List<BaseStringContent> TransStrToListStringClass(object value, char[] split1, char[] split2)
    {
        return TransList(value, split1, group => new BaseStringContent { list = TransStrToStringList(group, split2) });
    }

    public static List<BaseFloatContent> TransStrToListFloatClass(object value, char[] split1, char[] split2)
    {
        return TransList(value, split1, group => new BaseFloatContent { list = TransStrToFloatList(group, split2) });
    }

    public static Vector2 TransToVector2(object value, char[] split)
    {
        List<float> list = TransStrToFloatList(value, split);
        Vector2 vec = Vector2.zero;
        if (list.Count > 0)
        {
            vec.x = list[0];
        }
        if (list.Count > 1)
        {
            vec.y = list[1];
        }
        return vec;
    }

    public static Vector3 TransToVector3(object value, char[] split)
    {
        List<float> list = TransStrToFloatList(value, split);
        Vector3 vec = Vector3.zero;
        if (list.Count > 0)
        {
            vec.x = list[0];
        }
        if (list.Count > 1)
        {
            vec.y = list[1];
        }
        if (list.Count > 2)
        {
            vec.z = list[2];
        }
        return vec;
    }

    public static Color TransStrToColor(object value, char[] split)
    {
        List<float> list = TransStrToFloatList(value, split);
        float[] rgba = new float[] { 0f, 0f, 0f, 255f };
        for (int i = 0; i < list.Count && i < rgba.Length; i++)
        {
            rgba[i] = list[i];
        }
        return new Color(rgba[0] / 255f, rgba[1] / 255f, rgba[2] / 255f, rgba[3] / 255f);
    }
}
