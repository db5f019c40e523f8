/*
 * Runs delayed callbacks that are polled from one shared UnityCallBackManager. AddCallBack wraps a
 * delegate, a delay and the arguments in a UnityCallBack under a new numeric id. Each manager
 * Update removes ids queued for destruction, updates every pending callback, and then invokes the
 * events those updates queued. A callback that reaches its delay marks itself finished and queues
 * both its event and its id, so it fires once and is dropped on the next Update.
 */
using UnityEngine;
using System.Collections.Generic;


public class stCallBackEvent
{
	public RegisterEvent m_event;
	public object[] m_args;
    /// <summary>
    /// Set once the event has run, so an entry left in the list is not invoked twice.
    /// </summary>
    public bool bDoIt = false;
}

public class UnityCallBack
{
    private uint m_dwCallBackID;
	private float m_fStartTime;
	private float m_fLastTime;
	
	private RegisterEvent m_event;
	
	private object[] m_args;

    private bool m_bFinish = false;
    private bool m_bPause = false;

    public UnityCallBack(uint dwCallBackID, float fTime, RegisterEvent eve, params object[] args)
    {
        m_dwCallBackID = dwCallBackID;
        m_fLastTime = fTime;
        // The delay is measured against Time.time from construction, so it follows game time.
        m_fStartTime = Time.time;
        m_event = eve;
        m_args = args;
        m_bFinish = false;
    }

    public RegisterEvent GetEvent()
    {
        return m_event;
    }

	public void Pause(bool pause)
	{
		m_bPause = pause; 
	}
    public void Update()
    {
        if (m_bFinish)
        {
            return;
        }

		if (m_bPause)
		{
			// While paused, the start is pushed forward by each frame's delta, which freezes the
			// elapsed time: a 3 s callback paused for 1 s fires 1 s later.
			m_fStartTime += Time.deltaTime;
		}

        if (Time.time - m_fStartTime >= m_fLastTime)
        {
            m_bFinish = true;
            stCallBackEvent cb = new stCallBackEvent();
            cb.m_event = m_event;
            cb.m_args = m_args;
            cb.bDoIt = false;
            SingletonObject<UnityCallBackManager>.GetInst().AddEventList(cb);
            SingletonObject<UnityCallBackManager>.GetInst().AddDestroyList(m_dwCallBackID);
        }
    }
}

public class UnityCallBackManager : SingletonObject<UnityCallBackManager>
{
    private bool                    m_bClear = false;
    private uint                    m_uiCurrIndex = 0;
    private Dictionary<uint, UnityCallBack>     m_CallBackDict = new Dictionary<uint, UnityCallBack>();
    private List<uint>              m_DestroyList = new List<uint>();
    private List<stCallBackEvent>   m_EventList = new List<stCallBackEvent>();
    private uint GetEmptyIndex()
    {
        // Ids start at 1 and only grow, so an id is not handed out again until the counter wraps.
        m_uiCurrIndex++;
        return m_uiCurrIndex;
    }
    /// <summary>
    /// 添加回调
    /// </summary>
    /// <param name="fTime">延迟时间</param>
    /// <param name="eve">回调事件</param>
    /// <param name="args">参数</param>
    /// <returns></returns>
    public uint AddCallBack(float fTime, RegisterEvent eve, params object[] args)
    {
        uint dwIndex = GetEmptyIndex();
        UnityCallBack cb = new UnityCallBack(dwIndex, fTime, eve, args);

        if (!m_CallBackDict.ContainsKey(dwIndex))
        {
            m_CallBackDict.Add(dwIndex, cb);
        }
        return dwIndex;
    }

    /// <summary>
    /// Removing an id before its callback fires cancels it.
    /// </summary>
    public void RemoveCallBack(uint dwIndex)
    {
        if (m_CallBackDict.ContainsKey(dwIndex))
        {
            m_CallBackDict.Remove(dwIndex);
        }
    }
    
    public void ClearCallBack()
    {
        // Clearing is deferred to the next Update, which then skips that frame's callbacks and
        // events.
        m_bClear = true;
    }

    public void AddDestroyList(uint dwIndex)
    {
        if (!m_DestroyList.Contains(dwIndex))
        {
            m_DestroyList.Add(dwIndex);
        }
    }

    public void AddEventList(stCallBackEvent eve)
    {
        if (!m_EventList.Contains(eve))
        {
            m_EventList.Add(eve);
        }
    }

    public void Release()
    {
        m_CallBackDict.Clear();
        m_DestroyList.Clear();
        m_EventList.Clear();
    }

    public void Update()
    {
        if(m_bClear)
        {
            Release();
            m_bClear = false;
            return;
        }

        int iCount = m_DestroyList.Count;
        if (iCount > 0)
        {
            for (int i = 0; i < iCount; ++i)
            {
                RemoveCallBack(m_DestroyList[i]);
            }
            m_DestroyList.Clear();
        }

        if (m_CallBackDict.Count > 0)
        {
            // Callbacks only queue events here, and the delegates run after this loop ends, so a
            // handler can add or remove callbacks without disturbing the enumeration.
            Dictionary<uint, UnityCallBack>.Enumerator enumerator = m_CallBackDict.GetEnumerator();
            while (enumerator.MoveNext())
            {
                enumerator.Current.Value.Update();
            }
        }


        iCount = m_EventList.Count;
        if (iCount > 0)
        {
            for (int i = 0; i < iCount; ++i)
            {
                if(!m_EventList[i].bDoIt)
                {
                    m_EventList[i].m_event(m_EventList[i].m_args);
                    m_EventList[i].bDoIt = true;
                }
            }

			m_EventList.Clear();
        }
    }

	public void Pause(bool pause)
	{
		Dictionary<uint, UnityCallBack>.Enumerator enumerator = m_CallBackDict.GetEnumerator();
		while (enumerator.MoveNext())
		{
			enumerator.Current.Value.Pause(pause);
		}
	}
}
