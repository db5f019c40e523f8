/*
 * Binds ItemContent as the record type that ItemHolder stores.
 */
using UnityEngine;

public class ItemHolder : BaseHolder<ItemContent>
{
}
