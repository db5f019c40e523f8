/*
 * Base of every static-table record: Init reads the row's key from the first int of a parsed
 * row. Records add their own columns by overriding Init and reading further list positions.
 */
using System;

[Serializable]
public class BaseContent
{
    public int Key;

    public virtual void Init(FileStreamElement element)
    {
        Key = element.intList[0];
    }
}
