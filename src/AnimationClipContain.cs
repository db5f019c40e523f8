/*
 * Holds an animation clip and material set in the inspector and exposes them read-only.
 */
using UnityEngine;

public class AnimationClipContain : MonoBehaviour
{
	public AnimationClip Clip { get { return this.m_clip; } }
	public Material Material { get { return this.m_material; } }
	
	[SerializeField] private AnimationClip m_clip;
	[SerializeField] private Material m_material;
}
