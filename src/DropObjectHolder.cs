/*
 * Declares the holder class that stores DropObjectContent records.
 */
using UnityEngine;

public class DropObjectHolder : BaseHolder<DropObjectContent>
{
}
