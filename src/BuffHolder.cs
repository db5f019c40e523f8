/*
 * Binds BuffContent as the record type that BuffHolder stores.
 */
using UnityEngine;

public class BuffHolder : BaseHolder<BuffContent>
{
}
