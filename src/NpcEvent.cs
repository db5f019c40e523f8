/*
 * Hooks EasyTouch touch starts while enabled and logs the name of any touched object whose name
 * matches a configured home NPC id.
 */
using System.Collections.Generic;
using UnityEngine;

public class NpcEvent : MonoBehaviour
{
    public NpcEvent()
    { 
    }

    void Start()
    {   
    
    }

    void OnEnable()
    {
        // The assignment replaces any handler stored there, and disabling sets the field to null,
        // which also clears a handler another component set.
        EasyTouch.On_TouchStart = On_TouchStart;
    }

    private void On_TouchStart(Gesture gesture)
    {
        if (gesture == null)
        {
            return;
        }

        Dictionary<int, HomeNPCContent> dic = SingletonObject<CHomeNpc>.GetInst().NpcLoaderDic;
        foreach (KeyValuePair<int, HomeNPCContent> kvp in dic)
        {
            // No picked object ends the whole scan; a key of 0 is skipped.
            if (gesture.pickObject == null)
                return;
            if (kvp.Key == 0)
                continue;
            if (kvp.Key.ToString() == gesture.pickObject.name)
            {
                MyLog.Log(gesture.pickObject.name);
            }
        }
    }

    void OnDisable()
    {
        UnsubscribeEvent();
    }

    void OnDestroy()
    {
        UnsubscribeEvent();
    }

    private void UnsubscribeEvent()
    {
        EasyTouch.On_TouchStart = null;
    }
}
