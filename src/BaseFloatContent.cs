/*
 * One list cell of a static table: the float values of a cell split by its separator.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class BaseFloatContent
{
    public List<float> list;
}
