/*
 * One list cell of a static table: the string values of a cell split by its separator.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class BaseStringContent
{
    public List<string> list;
}
