/*
 * Declares plain value-type records that bundle related data, such as fog settings, a load step
 * with its callback, or a UI scene request. Being structs, they are copied on assignment, yet the
 * List field in stLineInfo still points at the same list after a copy.
 */
using UnityEngine;
using System.Collections.Generic;

public struct stAndroidAddress
{
	public string number;
	public string name;
}

public struct stFaceBookFriend
{
	public string number;
}

public struct stLineInfo
{
	public int count;
	public List<Transform> targetlist;
}

public struct stPanelConfig
{
	public string elementName;
	public string atlasPath;
}

public struct stSceneFog
{
	public FogMode m_mode;
	public Color m_color;
	public float m_density;
	public float m_linearStart;
	public float m_linearEnd;
}

public struct stSceneStep
{
	public float process;
	public SceneLoadingCallback callback;
}

public struct stUIScene
{
	public uint uiSceneID;
	public Vector3 position;
	public LoadDelegate callback;
	public string interim;
	public CObject pScene;
	public bool bMemoryPool;
}
