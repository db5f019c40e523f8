/*
 * One story being told: its lines (TalkHolder rows) are shown one after another on the dialogue
 * screen (TaskMediator), each line moving on when the player taps or when it has stood long
 * enough to be read. When the last line is done the screen closes and the story's callback runs.
 * IsInGameStory tells the dialogue screen that a story started in battle is being told, so its
 * own tap handling stays out of the way.
 */
using System.Collections.Generic;
using UnityEngine;

public class CBaseStory
{
    /// <summary>
    /// 每秒显示的字数 (the dialogue screen's typewriter speed) and the reading time after it
    /// </summary>
    private const float CHARS_PER_SECOND = 120f;
    private const float READ_TIME = 3f;

    private static bool m_bInGameStory = false;

    private List<TalkContent> m_talkList;
    private RegisterEvent m_callback;
    private object[] m_args;
    private bool m_bInGame;
    /// <summary>
    /// Line shown now; -1 until the dialogue screen is open.
    /// </summary>
    private int m_index = -1;
    private float m_lineTime = 0f;
    private float m_lineShowTime = 0f;
    private bool m_bOver = false;

    /// <summary>
    /// 战斗中的剧情正在进行
    /// </summary>
    public static bool IsInGameStory
    {
        get { return m_bInGameStory; }
    }

    public CBaseStory(uint storyID, List<TalkContent> talkList, RegisterEvent callback, object[] args)
    {
        m_talkList = talkList;
        m_callback = callback;
        m_args = args;
    }

    public bool IsOver
    {
        get { return m_bOver; }
    }

    /// <summary>
    /// Opens the dialogue screen on the first line; a story without lines ends at once.
    /// </summary>
    public void Start()
    {
        if (m_talkList == null || m_talkList.Count == 0)
        {
            End(true);
            return;
        }
        m_bInGame = SingletonBehaviour<ClientMain>.GetInst() != null &&
            SingletonBehaviour<ClientMain>.GetInst().GetCurrentState() == eGameState.Battle;
        if (m_bInGame)
        {
            m_bInGameStory = true;
        }
        SingletonObject<TaskMediator>.GetInst().Open(delegate
        {
            if (!m_bOver)
            {
                ShowLine(0);
            }
        });
    }

    public void Update()
    {
        if (m_bOver || m_index < 0)
        {
            return;
        }
        TaskMediator mediator = SingletonObject<TaskMediator>.GetInst();
        if (!mediator.IsOpen)
        {
            // The screen was closed under the story (a change of game state): it is dropped.
            End(false);
            return;
        }
        m_lineTime += Time.deltaTime;
        bool bTap = Input.GetMouseButtonUp(0);
        if (bTap || m_lineTime >= m_lineShowTime)
        {
            if (m_index + 1 < m_talkList.Count)
            {
                ShowLine(m_index + 1);
            }
            else
            {
                mediator.Close();
                End(true);
            }
        }
    }

    /// <summary>
    /// Ends the story; bCallBack false drops it without running its callback.
    /// </summary>
    public void End(bool bCallBack)
    {
        if (m_bOver)
        {
            return;
        }
        m_bOver = true;
        if (m_bInGame)
        {
            m_bInGameStory = false;
        }
        if (bCallBack && m_callback != null)
        {
            m_callback(m_args);
        }
    }

    private void ShowLine(int index)
    {
        m_index = index;
        m_lineTime = 0f;
        TalkContent talk = m_talkList[index];
        string text = Common.GetText(talk.TalkText);
        m_lineShowTime = text.Length / CHARS_PER_SECOND + READ_TIME;
        SingletonObject<TaskMediator>.GetInst().InitPanel(talk.NpcID, text, string.Empty, eDialogType.Normal, (eNpcNameType)talk.NameType);
    }
}
