/*
 * The forced tutorial (新手引导). Its steps (GuideHolder) are chained by NextID from the first
 * step; a step of type 1 points at an element of the home screen (EffectElement) and lets only
 * that element be tapped (ForceguideMediator leaves a hole of the size GudeiArg gives, "w~h",
 * and shows the step's Tip). The tap on the element ends the step; the next one is shown when the
 * home screen is open again. After the last step the tutorial counts as finished in ForverData,
 * so it never comes back. While it runs, taps in the world are ignored (IsGuide).
 */
using System.Collections.Generic;
using UnityEngine;

public class GuideManager : SingletonObject<GuideManager>
{
    // GuideContent.GuideType
    private const byte GUIDE_TYPE_HOME_BUTTON = 1;

    private const int DEFAULT_HOLE_SIZE = 100;

    private bool m_bGuide = false;
    private GuideContent m_currGuide = null;
    /// <summary>
    /// The element the current step waits on; null until the step is shown.
    /// </summary>
    private CElementBase m_currElement = null;
    private bool m_bStepDone = false;

    /// <summary>
    /// 是否在引导中
    /// </summary>
    public bool IsGuide
    {
        get { return m_bGuide; }
    }

    /// <summary>
    /// 检查并开始新手引导
    /// </summary>
    public void CheckGuide()
    {
        if (m_bGuide)
        {
            return;
        }
        if (SingletonObject<AvatarDataManager>.GetInst().ForverData.IsGuideFished == 1)
        {
            return;
        }
        GuideContent first = GetFirstGuide();
        if (first == null)
        {
            // No tutorial in the tables: nothing to teach.
            FinishGuide();
            return;
        }
        m_bGuide = true;
        SetStep(first);
    }

    public void Update()
    {
        if (!m_bGuide)
        {
            return;
        }
        if (m_bStepDone)
        {
            m_bStepDone = false;
            GuideContent next = m_currGuide != null ? HolderManager.m_GuideHolder.GetStaticInfo(m_currGuide.NextID) : null;
            if (next == null)
            {
                FinishGuide();
                return;
            }
            SetStep(next);
        }
        if (m_currElement != null && !SingletonObject<HomeMainMediator>.GetInst().IsOpen)
        {
            // The home screen went away under the step (a story, a change of state): shown again
            // when it is back.
            ReleaseStep();
        }
        if (m_currElement == null && m_currGuide != null)
        {
            ShowStep();
        }
    }

    private void SetStep(GuideContent guide)
    {
        ReleaseStep();
        m_currGuide = guide;
        if (guide.GuideType != GUIDE_TYPE_HOME_BUTTON)
        {
            Debug.Log("GuideManager: step " + guide.Key + " has unknown type " + guide.GuideType + ", passed over");
            m_bStepDone = true;
            return;
        }
        ShowStep();
    }

    /// <summary>
    /// Puts the hole over the step's element once the home screen shows it.
    /// </summary>
    private void ShowStep()
    {
        HomeMainMediator home = SingletonObject<HomeMainMediator>.GetInst();
        if (!home.IsOpen || m_bStepDone)
        {
            return;
        }
        CElementBase element = home.GetButton(m_currGuide.EffectElement);
        if (element == null || element.ElementObj == null)
        {
            Debug.Log("GuideManager: step " + m_currGuide.Key + " names no home element " + m_currGuide.EffectElement);
            m_bStepDone = true;
            return;
        }
        m_currElement = element;
        UIEventListener.Get(element.ElementObj).onClick += OnClickGuideElement;

        if (m_currGuide.EffectID != 0)
        {
            element.CreateParticle((uint)m_currGuide.EffectID, OnEffectLoaded, element);
        }

        int width = DEFAULT_HOLE_SIZE;
        int height = DEFAULT_HOLE_SIZE;
        if (!string.IsNullOrEmpty(m_currGuide.GudeiArg))
        {
            string[] size = m_currGuide.GudeiArg.Split('~');
            if (size.Length >= 2)
            {
                int.TryParse(size[0], out width);
                int.TryParse(size[1], out height);
            }
        }

        Vector3 screenPos = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
        Camera camera = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.OrthographicOne);
        if (camera != null)
        {
            screenPos = camera.WorldToScreenPoint(element.ElementObj.transform.position);
        }
        string tip = m_currGuide.Tip != 0 ? Common.GetText(m_currGuide.Tip) : string.Empty;
        SingletonObject<ForceguideMediator>.GetInst().OpenBoxCollider(screenPos, width, height, tip);
    }

    private void OnEffectLoaded(params object[] args)
    {
        CElementBase element = args.Length > 0 ? args[0] as CElementBase : null;
        if (element != null && m_currGuide != null && element.EffectObj != null && element.EffectObj.EffectObj != null)
        {
            element.EffectObj.EffectObj.transform.localPosition = m_currGuide.Effectoffset;
        }
    }

    private void OnClickGuideElement(GameObject go)
    {
        if (m_currElement == null || go != m_currElement.ElementObj)
        {
            return;
        }
        ReleaseStep();
        m_bStepDone = true;
    }

    private void ReleaseStep()
    {
        if (m_currElement != null)
        {
            if (m_currElement.ElementObj != null)
            {
                UIEventListener.Get(m_currElement.ElementObj).onClick -= OnClickGuideElement;
            }
            if (m_currGuide != null && m_currGuide.EffectID != 0)
            {
                m_currElement.ReleaceParticle();
            }
            m_currElement = null;
        }
        ForceguideMediator forceguide = SingletonObject<ForceguideMediator>.GetInst();
        if (forceguide.IsOpen)
        {
            forceguide.CloseBoxCollider();
        }
    }

    private void FinishGuide()
    {
        ReleaseStep();
        m_bGuide = false;
        m_currGuide = null;
        m_bStepDone = false;
        SingletonObject<AvatarDataManager>.GetInst().ForverData.IsGuideFished = 1;
    }

    /// <summary>
    /// The first step is the lowest key that no step names as its NextID.
    /// </summary>
    private GuideContent GetFirstGuide()
    {
        Dictionary<int, GuideContent> dict = HolderManager.m_GuideHolder.GetDict();
        GuideContent first = null;
        foreach (GuideContent guide in dict.Values)
        {
            bool bIsNext = false;
            foreach (GuideContent other in dict.Values)
            {
                if (other.NextID == guide.Key)
                {
                    bIsNext = true;
                    break;
                }
            }
            if (!bIsNext && (first == null || guide.Key < first.Key))
            {
                first = guide;
            }
        }
        return first;
    }
}
