/*
 * Holds TriggerContent records; all of its behavior comes from BaseHolder.
 */
using UnityEngine;

public class TriggerHolder : BaseHolder<TriggerContent>
{
	
}
