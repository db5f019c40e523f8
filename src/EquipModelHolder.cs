/*
 * Binds EquipModelContent as the record type that EquipModelHolder stores.
 */
using UnityEngine;

public class EquipModelHolder : BaseHolder<EquipModelContent>
{
}
