/*
 * Touch feedback: ForUpdate (every frame from ClientMain) plays a small UI effect where the screen
 * is pressed, placed through the UI camera; the one effect object is reused for every press.
 */
using UnityEngine;

/// <summary>
/// 点击屏幕特效
/// </summary>
public class TouchEffect2 : SingletonObject<TouchEffect2>
{
    // 点击特效(UI特效表ID)
    private const uint TOUCH_EFFECT_ID = 10001901;

    private CUIEffectLoading m_effectLoad;
    private Vector3 m_touchPosition = Vector3.zero;

    public TouchEffect2()
    {
    }

    public void ForUpdate()
    {
        if (!Input.GetMouseButtonDown(0))
        {
            return;
        }
        Camera uiCamera = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.OrthographicOne);
        if (uiCamera == null)
        {
            return;
        }
        m_touchPosition = uiCamera.ScreenToWorldPoint(Input.mousePosition);
        if (m_effectLoad == null)
        {
            m_effectLoad = new CUIEffectLoading(TOUCH_EFFECT_ID, uiCamera.gameObject, ShowEffect);
            m_effectLoad.LoadUIEffect();
        }
        else
        {
            ShowEffect();
        }
    }

    private void ShowEffect(params object[] args)
    {
        if (m_effectLoad == null || m_effectLoad.EffectObj == null)
        {
            return;
        }
        GameObject effect = m_effectLoad.EffectObj;
        effect.transform.position = m_touchPosition;
        // 重新激活以重播特效
        effect.SetActive(false);
        effect.SetActive(true);
    }
}
