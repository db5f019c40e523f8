/*
 * What each action state plays: the animator state name and how long the action lasts when no
 * clip length is known. Init, run once at start (LoginInit), fills the table; GetActionName and
 * GetActionTime read it (an unknown state plays its own name in lower case, an unknown action
 * lasts 1 s).
 */
using System.Collections.Generic;
using UnityEngine;

public struct stStateData
{
    public eActionState state;
    public string actionName;
    public float actionTime;

    private static Dictionary<eActionState, stStateData> m_stateDict = new Dictionary<eActionState, stStateData>();
    private static Dictionary<string, float> m_actionTimeDict = new Dictionary<string, float>();

    public stStateData(eActionState eState, string strActionName, float fActionTime)
    {
        state = eState;
        actionName = strActionName;
        actionTime = fActionTime;
    }

    public static void Init()
    {
        m_stateDict.Clear();
        m_actionTimeDict.Clear();
        Add(new stStateData(eActionState.Idle, "idle", 1f));
        Add(new stStateData(eActionState.IdelInHome, "idle", 1f));
        Add(new stStateData(eActionState.Walk, "walk", 1f));
        Add(new stStateData(eActionState.Run, "run", 0.8f));
        Add(new stStateData(eActionState.RunInHome, "run", 0.8f));
        Add(new stStateData(eActionState.Turning, "turn", 0.3f));
        Add(new stStateData(eActionState.Attack, "attack1", 0.8f));
        Add(new stStateData(eActionState.BeHit, "behit", 0.4f));
        Add(new stStateData(eActionState.Roll, "roll", 0.5f));
        Add(new stStateData(eActionState.Dead, "dead", 2f));
        Add(new stStateData(eActionState.BeTauntState, "run", 0.8f));
        // Combo and skill actions named by the skill table.
        m_actionTimeDict["attack2"] = 0.8f;
        m_actionTimeDict["attack3"] = 1f;
        m_actionTimeDict["skill1"] = 1.2f;
        m_actionTimeDict["skill2"] = 1.2f;
        m_actionTimeDict["skill3"] = 1.5f;
    }

    private static void Add(stStateData data)
    {
        m_stateDict[data.state] = data;
        m_actionTimeDict[data.actionName] = data.actionTime;
    }

    public static string GetActionName(eActionState state)
    {
        stStateData data;
        if (m_stateDict.TryGetValue(state, out data))
        {
            return data.actionName;
        }
        return state.ToString().ToLower();
    }

    public static float GetActionTime(string name)
    {
        float time = 0f;
        if (name != null && m_actionTimeDict.TryGetValue(name, out time))
        {
            return time;
        }
        // Numbered dead actions (dead1, dead2...) last as long as the plain one.
        if (name != null && name.StartsWith("dead") && m_actionTimeDict.TryGetValue("dead", out time))
        {
            return time;
        }
        return 1f;
    }
}
