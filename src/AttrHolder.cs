/*
 * Binds AttrContent as the record type that AttrHolder stores.
 */
using UnityEngine;

public class AttrHolder : BaseHolder<AttrContent>
{
}
