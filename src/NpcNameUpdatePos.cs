/*
 * Each frame, moves a panel to where a world point above an NPC appears on screen, converted to a
 * top-left-origin 1024 by 768 layout; it does nothing until both panel and worldCamera are set.
 */
using UnityEngine;

public class NpcNameUpdatePos : MonoBehaviour
{
    public bool bSaveFrist = false;
	//---------------------------------------------    
    public Camera worldCamera = null;
    public CPanel panel = null;

    public Vector3 npcPos = new Vector3();
    public float npcHightFix = 0;

	void Start() 
    {  
    }  
      
    void Update() 
    {  
        if (null == panel)
        {
            return;
        }

        if (null == worldCamera)
        {
            return;
        }

        UpdatePosition();
    }  

    void UpdatePosition()
    {
        if (0 == npcHightFix)
        {
            npcHightFix = 3;
        }

        // A zero npcHightFix counts as unset and becomes 3 world units.
        Vector3 UIPoint = new Vector3(npcPos.x, npcPos.y + npcHightFix, npcPos.z);
		Vector3 screenPt = worldCamera.WorldToScreenPoint(UIPoint);
			
        // convert to 0 - 1
        Vector3 noeVec3 = new Vector3(screenPt.x, (Screen.height) - screenPt.y, screenPt.z);
        // Example on a 1920x1080 screen: screen point (960, 270) flips to y 810, giving fractions
        // 0.5 and 0.75 and a panel position of (512, 576).
        float toXperent = noeVec3.x/Screen.width;
        float toYperent = noeVec3.y / Screen.height;
			
        // convert to NGUI layer
        Vector2 fianlPos = new Vector2(0 + (toXperent * 1024), 0 + (toYperent * 768));

		panel.Position = fianlPos;
    }  
}  
