/*
 * Holds TechContent records; all of its behavior comes from BaseHolder.
 */
using UnityEngine;

public class TechHolder : BaseHolder<TechContent>
{
	
}
