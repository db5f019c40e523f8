/*
 * The asset a static table is delivered as: the table's parsed rows, one FileStreamElement a row.
 */
using UnityEngine;
using System.Collections.Generic;

public class FileStreamHolder : ScriptableObject
{
    public List<FileStreamElement> content;
}
