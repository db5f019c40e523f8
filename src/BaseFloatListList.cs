/*
 * One nested list cell of a static table: groups split by the first separator, each group's
 * float values split by the second.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class BaseFloatListList
{
    public List<BaseFloatContent> list;
}
