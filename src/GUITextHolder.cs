/*
 * Binds GUITextContent as the record type that GUITextHolder stores.
 */
using UnityEngine;

public class GUITextHolder : BaseHolder<GUITextContent>
{
}
