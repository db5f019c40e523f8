/*
 * Generic holder of one static table: Init makes a T for every parsed row and keeps it under its
 * key; GetStaticInfo looks a record up by key, GetDict hands out the whole table in row order.
 */
using System;
using System.Collections.Generic;

public class BaseHolder<T> where T : BaseContent, new()
{
    protected Dictionary<int, T> m_dict = new Dictionary<int, T>();

    /// <summary>
    /// Fills the holder from the rows of a table; a second Init replaces the earlier rows. A key
    /// that appears twice keeps the later row.
    /// </summary>
    public void Init(List<FileStreamElement> content)
    {
        m_dict.Clear();
        if (content == null)
        {
            return;
        }
        foreach (FileStreamElement element in content)
        {
            T info = new T();
            info.Init(element);
            m_dict[info.Key] = info;
        }
    }

    /// <summary>
    /// Returns the record with this key, or null when the table has none.
    /// </summary>
    public T GetStaticInfo(int key)
    {
        T info = null;
        m_dict.TryGetValue(key, out info);
        return info;
    }

    public T GetStaticInfo(uint key)
    {
        if (key > int.MaxValue)
        {
            return null;
        }
        return GetStaticInfo((int)key);
    }

    public Dictionary<int, T> GetDict()
    {
        return m_dict;
    }
}
