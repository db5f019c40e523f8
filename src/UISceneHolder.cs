/*
 * Turns one record into a UI scene entry: a scene path, fog color, mode byte, density, start and
 * end, and a lightmap path. UISceneHolder keeps the entries.
 */
using UnityEngine;

[System.Serializable]
public class UISceneContent : BaseContent 
{
	public string ScenePath;
	public Color FogColor;
	public byte FogMode;
	public float FogDensity;
	public float FogStart;
	public float FogEnd;
	public string LightmapPath;
		public override void Init(FileStreamElement element)
	{
		base.Init(element);
// stringList supplies both paths, with index 0 for the scene and index 1 for the lightmap.
ScenePath = element.stringList[0];
		FogColor = element.colorList[0];
		FogMode = element.byteList[0];
		FogDensity = element.floatList[0];
		FogStart = element.floatList[1];
		FogEnd = element.floatList[2];
LightmapPath = element.stringList[1];
		
	}
}
	
public class UISceneHolder : BaseHolder<UISceneContent>
{
}
