/*
 * Keeps a Renderer and a Transform reference, both hidden from the Inspector, for other code to
 * fill and read.
 */
using UnityEngine;

public class T4MBillBObjSC : MonoBehaviour {
	[HideInInspector]	
	public	Renderer	Render;
	[HideInInspector]	
	public	Transform	Transf;
	
	}
