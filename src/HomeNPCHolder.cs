/*
 * Declares the holder class that stores HomeNPCContent records.
 */
using UnityEngine;

public class HomeNPCHolder : BaseHolder<HomeNPCContent>
{
}
