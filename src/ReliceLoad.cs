/*
 * Shows the hero's relic beside a model: ReloadRelice loads the relic record's model (ReliceHolder)
 * under the given parent and moves it from its birth position to its final position; an id of 0,
 * or an unknown id, only removes the current relic. Release removes it.
 */
using UnityEngine;

/// <summary>
/// 神器模型加载
/// </summary>
public class ReliceLoad
{
    private CObject m_reliceObj;
    private ReliceContent m_reliceInfo;
    private Transform m_parent;

    public ReliceLoad()
    {
    }

    public void ReloadRelice(int reliceID, Transform parent)
    {
        Release();
        m_reliceInfo = HolderManager.m_ReliceHolder.GetStaticInfo(reliceID);
        m_parent = parent;
        if (m_reliceInfo == null || parent == null || string.IsNullOrEmpty(m_reliceInfo.path) || m_reliceInfo.path.Equals("0"))
        {
            return;
        }
        m_reliceObj = new CObject(m_reliceInfo.path, eObjectType.Partner, LoadReliceCompleted, parent.gameObject.layer);
        m_reliceObj.Name = "relice_" + reliceID;
        m_reliceObj.LoadObject();
    }

    private void LoadReliceCompleted(GameObject o, params object[] args)
    {
        if (o == null || m_reliceInfo == null)
        {
            return;
        }
        if (m_parent == null)
        {
            return;
        }
        o.transform.parent = m_parent;
        o.transform.localPosition = m_reliceInfo.OrigionPos;
        o.transform.localEulerAngles = m_reliceInfo.Rotation;
        o.transform.localScale = Vector3.one;
        o.SetActive(true);
        // 从出生位置飞到最终位置
        TweenPosition.Begin(o, 1f, m_reliceInfo.FinalPos);
    }

    public void Release()
    {
        if (m_reliceObj != null)
        {
            m_reliceObj.DestroyGameObject(eObjectDestroyType.Memory);
            m_reliceObj = null;
        }
        m_reliceInfo = null;
    }
}
