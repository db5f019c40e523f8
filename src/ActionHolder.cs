/*
 * Declares the holder class that stores ActionContent records.
 */
using UnityEngine;

public class ActionHolder : BaseHolder<ActionContent>
{
}
