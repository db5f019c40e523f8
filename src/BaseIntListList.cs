/*
 * One nested list cell of a static table: groups split by the first separator, each group's
 * int values split by the second.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class BaseIntListList
{
    public List<BaseIntContent> list;
}
