/*
 * Provides polled countdown timers. Timer counts against game time (Time.time), against a frame
 * delta it accumulates, or against the system clock; TimerEx counts a shared per-frame delta that
 * UpdateTimeFrame refreshes. Neither fires callbacks: a caller starts a timer with a Set method,
 * then asks IsExpired each frame and can restart the countdown when it reports true. The
 * accumulating modes only advance inside IsExpired.
 */
using UnityEngine;
using System;

public class Timer
{
	/*
	 *1.SetRealTimer() 真实计时器 dt = Time.delayTime;游戏速度变化时，真实计时不会变化
	 *2.SetTimer() 游戏结算中计时器  dt = curResultTime -  lastResultTime;会随着游戏速度变化
	 * 
	 */

	float m_fIntervalTime;	//定时间隔时间（单位秒）
	bool  m_bStart;			//定时器是否开始
	/// <summary>
	/// In game-time mode this is the absolute Time.time deadline; in real-timer mode it is the
	/// target number of accumulated seconds.
	/// </summary>
	float m_fExpireTime;	//定时时间

	private DateTime m_startTime;
	private DateTime m_currentTime;
	private DateTime m_serverTime;
    private bool     m_realTime = false;
    private float    m_lostTime = 0;

	public Timer()
	{
		m_fIntervalTime = 0.0f;
		m_bStart = false;
		m_fExpireTime = 0;
        m_lostTime = 0;
	}

	//还在计时
	public bool  IsStart()
	{
		return m_bStart;
	}

	//设置定时器并开始
	public void SetTimer(float fTime)	//	以游戏时间为依据，游戏暂停时不计时
	{
		m_fIntervalTime = fTime;
		m_bStart = true;
		// Example: SetTimer(2) when Time.time is 10 sets the deadline to 12.
		m_fExpireTime = Time.time + m_fIntervalTime;
        m_realTime = false;
	}
    //设置定时器并开始
    //以真实时间为依据
    public void SetRealTimer(float fTime)
    {
        m_fIntervalTime = fTime;
        m_bStart = true;
        m_fExpireTime = m_fIntervalTime;
        m_realTime = true;
        m_lostTime = 0;
    }

    //用系统时间判断计时
    public void SetDateTimer(float time)
    {
        m_fIntervalTime = time;
        m_bStart = true;
        // This mode only feeds GetLeftRealTime, and IsExpired never consults the system clock.
        m_startTime = System.DateTime.Now;
    }

    public void SetDateTime(uint time)
    {
        m_serverTime = CDateTime.UnixTimeStampToDateTime(time);
        m_startTime = System.DateTime.Now;
    }

	//改变定时器时间间隔
	public void ChangeInterval(float fIntervalTime)
	{
		m_fIntervalTime = fIntervalTime;
	}

	//取得时间间隔
	public float  GetIntervalTime()
	{
		return m_fIntervalTime;
	}

	//增加到时时间
	public void AddExpireTime(float fTime)
	{
		// In game-time mode this moves the deadline, and in real-timer mode it raises the target
		// of accumulated seconds.
		m_fExpireTime += fTime;
	}

	public void ExpireNow()
	{
		m_fExpireTime = m_realTime ? m_lostTime : Time.time;
	}
	//计时是否已到, 已到的话, 是否从这一刻开始， 再来一个计时循环
    //注意：这个判断不是真正的实时，要优先考虑以游戏进度为参考依据，什么情况下没有依据，再来考虑参考实时
    //Time.time这个接口会受游戏速度影响
	public bool IsExpired(bool bReset = false)
	{
        if (m_realTime)
        {
            if (m_bStart)
            {
                // Time is counted once per call, so IsExpired must run once every frame for the
                // count to follow the time that has passed.
                m_lostTime += Time.deltaTime;
                if (m_lostTime >= m_fExpireTime)
                {
                    if (bReset)
                    {
                        m_fExpireTime = m_fIntervalTime;
                        m_lostTime = 0;
                    }
                    return true;
                }
            }
        }
        else
        {
            if (m_bStart && Time.time >= m_fExpireTime)
            {
                if (bReset)
                {
                    // A restart counts from the moment of the check, not from the old deadline: a
                    // deadline of 12 checked at 12.05 with an interval of 2 gives 14.05.
                    m_fExpireTime = Time.time + m_fIntervalTime;
                }
                return true;
            }
        }
        return false;
	}

    public void SetTimer(uint uiSeconds, TimerCallBack timerCallBack, params object[] args)
    {
        m_bStart = true;
    }

	//取得计时剩余时间
	public float GetLeftTime()
	{
        if (m_realTime)
        {
            return (m_fExpireTime - m_lostTime);
        }
        float ftime = m_fExpireTime - Time.time;
        if(ftime < 0.0f)
            ftime = 0.0f;
		return ftime;
	}


    public float GetLeftRealTime()
    {
        m_currentTime = System.DateTime.Now;
        TimeSpan t1 = new TimeSpan(m_currentTime.Ticks);
        TimeSpan t2 = new TimeSpan(m_startTime.Ticks);

        // Duration makes the difference absolute, so a clock set backwards still counts as time
        // passed. Example: an interval of 10 with 3.5 s passed leaves 6.5.
        TimeSpan t3 = t2.Subtract(t1).Duration();

        float ftime = m_fIntervalTime - (float)t3.TotalSeconds;
        if (ftime < 0.0f)
            ftime = 0.0f;
        return ftime;
    }

	public void Update(bool bLoop)
	{
	}

	//检测开关
	public bool EnableCheckTime()
	{
		return m_bStart;
	}

	//这里是结束时间控制
	public void Release()
	{
		m_bStart = false;
	}

	//时间归位
	public void ResetTimer()
	{
		// Always restarts in game-time mode with the current interval, even if the timer was
		// started with SetRealTimer.
		SetTimer (m_fIntervalTime);
	}
	/// <summary>
	/// GetTimeForDateTime divides by Common.TimeScale and GetTimeForTime multiplies by it, so each
	/// undoes the other: with a scale of 2, a value of 4 becomes 2 or 8.
	/// </summary>
	public static float GetTimeForDateTime(float val)
	{
		return val / Common.TimeScale;
	}
	public static float GetTimeForTime(float val)
	{
		return val * Common.TimeScale;
	}
    public static float GetInternalLeftTime(DateTime _t1, DateTime _t2)
    {
        TimeSpan t1 = new TimeSpan(_t1.Ticks);
        TimeSpan t2 = new TimeSpan(_t2.Ticks);
        TimeSpan t3 = t2.Subtract(t1).Duration();
        float ftime  = (float)t3.TotalSeconds;
        if (ftime < 0.0f)
            ftime = 0.0f;
        return ftime;
    }
}

public class TimerEx
{
    private const uint MaxFrameSum = 100000;
    
	private bool m_bStart;
	private double m_fExpireTime;
    private double m_currentTimeSum;

    /// <summary>
    /// Frame stamp of this instance's last counted IsExpired call, which keeps the timer from
    /// advancing more than once per frame.
    /// </summary>
    private uint CurrentFrameSum;

    static uint FrameSum = 0;

	//真实dt 固定 
    public static double DeltaTime; 
    
	
    public TimerEx()
	{
		m_bStart = false;
		m_fExpireTime = 0;
        m_currentTimeSum = 0;
	}

	//还在计时
	public bool  IsStart()
	{
		return m_bStart;
	}

	//设置定时器并开始
	public void SetTimer(double fTime)
	{
		m_bStart = true;
        m_fExpireTime = fTime;
        m_currentTimeSum = 0;
	}

	//增加到时时间
	public void AddExpireTime(float fTime)
	{
		m_fExpireTime += fTime;
	}

	public void ExpireNow()
	{
        m_currentTimeSum = m_fExpireTime;
	}
	//计时是否已到, 已到的话, 是否从这一刻开始， 再来一个计时循环
    //dt = curResultTime -  lastResultTime && 真实dt 固定 
	public bool IsExpired(bool bReset)
	{
        // A second call in the same frame returns false even when the timer is due. Before the
        // first UpdateTimeFrame both counters are zero, so nothing is counted.
        if (FrameSum == CurrentFrameSum)
        {
            return false;
        }
        CurrentFrameSum = FrameSum;
        m_currentTimeSum +=  DeltaTime;
        if (m_currentTimeSum >= m_fExpireTime && m_bStart)
        {
            if (bReset)
            {
                // Resetting throws away the overshoot: a target of 1.0 with 0.4 s steps fires at
                // 1.2 and then starts again from zero.
                m_currentTimeSum = 0;
            }
            return true;
        }
        return false;
	}

	//取得计时剩余时间
	public double GetLeftTime()
	{
        double ftime = m_fExpireTime - m_currentTimeSum;
        if (ftime < 0)
            ftime = 0;
		return ftime;
	}

	//这里是结束时间控制
	public void Release()
	{
		m_bStart = false;
	}

	//时间归位
	public void ResetTimer()
	{
		SetTimer (m_fExpireTime);
	}


    //客户端结算时帧累加器
    //固定帧率
    public static void UpdateTimeFrame()
    {
        // Must run once per frame before timers are checked; DeltaTime is Time.deltaTime scaled by
        // Common.CopyTimeScale.
        FrameSum++;
        FrameSum = FrameSum >= MaxFrameSum ? 0 : FrameSum; 
        DeltaTime = (double)Time.deltaTime * Common.CopyTimeScale;
    }
}
