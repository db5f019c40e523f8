/*
 * Pairs a target tag with a DefaultType cast from a plain int.
 */
using UnityEngine;

public class DefaultTarget
{
	public DefaultTarget(string tag, int defaultType)
	{
		this.targetTag  = tag;
		this.type       = (DefaultType)defaultType;
	}
	
	public string targetTag;
	public DefaultType type;
}
