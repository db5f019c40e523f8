/*
 * Binds AuraContent as the record type that AuraHolder stores.
 */
using UnityEngine;

public class AuraHolder : BaseHolder<AuraContent>
{
}
