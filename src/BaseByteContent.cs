/*
 * One list cell of a static table: the byte values of a cell split by its separator.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class BaseByteContent
{
    public List<byte> list;
}
