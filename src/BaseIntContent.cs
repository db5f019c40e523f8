/*
 * One list cell of a static table: the int values of a cell split by its separator.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class BaseIntContent
{
    public List<int> list;
}
