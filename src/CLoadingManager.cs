/*
 * Moves the game from one state to the next through the loading screen. JumpTo switches to the
 * LOADING state (loading art and a tip), and on the next frame runs the caller's callback, which
 * starts the loaders; the loaders queue their steps (AddStep), run one per frame. A loader that
 * has finished calls LoadCompleted, and then the target state is set. A jump into Home ends when
 * the home hero has loaded and sets the Home state itself. ClientMain releases the manager when it
 * leaves the LOADING state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 状态跳转加载管理
/// </summary>
public class CLoadingManager : SingletonObject<CLoadingManager>
{
    private eGameState m_toState = eGameState.None;
    private Action m_callback;
    private string m_loadingTexture = "0";
    private bool m_bJumping = false;
    private bool m_bCallbackDone = false;
    private bool m_bLoadCompleted = false;
    private List<stSceneStep> m_stepList = new List<stSceneStep>();
    private int m_stepIndex = 0;
    private float m_fProcess = 0f;

    public CLoadingManager()
    {
    }

    /// <summary>
    /// 跳转状态
    /// </summary>
    /// <param name="from">当前状态</param>
    /// <param name="to">目标状态</param>
    /// <param name="callback">进入加载界面后执行(开始加载)</param>
    /// <param name="bClearMemory">是否清理缓存的模型</param>
    /// <param name="loadingTexture">加载界面底图，"0"为默认</param>
    public void JumpTo(eGameState from, eGameState to, Action callback, bool bClearMemory = true, string loadingTexture = "0")
    {
        Release();
        m_toState = to;
        m_callback = callback;
        m_loadingTexture = loadingTexture;
        m_fProcess = 0f;

        if (bClearMemory)
        {
            SingletonObject<PartnerFactory>.GetInst().ClearAllMemory(true);
            SingletonObject<WeaponFactory>.GetInst().ClearAllMemory(true);
            SingletonObject<UiSceneFactory>.GetInst().ClearAllMemory(true);
        }

        MyLog.Log("JumpTo " + from + " -> " + to);
        SingletonBehaviour<ClientMain>.GetInst().SetGameState(eGameState.LOADING);
        m_bJumping = true;
    }

    /// <summary>
    /// 加入一个加载步骤(每帧执行一步)
    /// </summary>
    public void AddStep(float process, SceneLoadingCallback callback)
    {
        stSceneStep step = new stSceneStep();
        step.process = process;
        step.callback = callback;
        m_stepList.Add(step);
    }

    /// <summary>
    /// 加载完成：进入目标状态
    /// </summary>
    public void LoadCompleted()
    {
        m_bLoadCompleted = true;
    }

    public void Update()
    {
        if (!m_bJumping)
        {
            return;
        }

        if (!m_bCallbackDone)
        {
            m_bCallbackDone = true;
            if (!string.IsNullOrEmpty(m_loadingTexture) && !m_loadingTexture.Equals("0"))
            {
                Texture texture = Resources.Load(m_loadingTexture, typeof(Texture)) as Texture;
                if (texture != null)
                {
                    SingletonObject<MainMediator>.GetInst().SetBGTexture(texture);
                }
            }
            if (m_callback != null)
            {
                m_callback();
            }
            return;
        }

        if (m_stepIndex < m_stepList.Count)
        {
            stSceneStep step = m_stepList[m_stepIndex];
            ++m_stepIndex;
            m_fProcess = step.process;
            if (step.callback != null)
            {
                step.callback();
            }
            return;
        }

        if (m_bLoadCompleted && SingletonBehaviour<ClientMain>.GetInst().GetCurrentState() == eGameState.LOADING)
        {
            MyLog.Log("loading over (" + (int)(m_fProcess * 100) + "%) -> " + m_toState);
            SingletonBehaviour<ClientMain>.GetInst().SetGameState(m_toState);
        }
    }

    /// <summary>
    /// 离开加载状态时由ClientMain调用
    /// </summary>
    public void Release()
    {
        m_bJumping = false;
        m_bCallbackDone = false;
        m_bLoadCompleted = false;
        m_callback = null;
        m_stepList.Clear();
        m_stepIndex = 0;
    }
}
