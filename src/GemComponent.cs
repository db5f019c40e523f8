/*
 * Moves one gem icon along a cubic Bezier curve from its icon's position to a fixed point, then
 * plays a burst effect and waits before reporting that it is finished. The constructor places a
 * panel item in the dynamic component, either copying the icon into it or reusing the item's
 * existing child. Init must run before the first Update, because the curve is only created there.
 * Update runs the states fly, bomb and Release in that order and returns true once the gem is
 * done, and Release then removes the item. mSpeed and mTime are static, so every gem shares them.
 */
using UnityEngine;

public class GemComponent
{
    private CDynamicComponent mCDynamicComponent;
    private CPanel mPanel;
    private Transform gemTran;

    private Timer mTimer = new Timer();
    private Bezier mBezier;
    private float mIndex;
    /// <summary>
    /// Extra progress added to each Update step on top of 0.05; at 0 a gem needs about 20 Update
    /// calls to reach the end of the curve.
    /// </summary>
    public static float mSpeed = 0;
    /// <summary>
    /// Length of the burst in seconds. The value 0.41 means it has not been loaded yet, and the
    /// constructor then replaces it with the Time of effect 10001703.
    /// </summary>
    private static float mTime = 0.41f;


    private CSound mSound;

    private State mState;
    private enum State
    {
        fly = 0,
        bomb,
        Release,
    }
    public enum Type
    {
        red = 0,
        green,
        yellow,
    }
    public GemComponent(CDynamicComponent mComponent, CUITexture mIcon)
    {
        mCDynamicComponent = mComponent;
        mPanel = mComponent.AddItem("component_gem");
        mPanel.ElementObj.transform.position = mIcon.ElementObj.transform.position;
        // A new item has no child yet, so the icon is copied in. A reused item keeps the gem it
        // hid at the end of its last flight, so that gem is shown again and given the new texture.
        if (mPanel.ElementObj.transform.childCount == 0)
        {
            NGUITools.AddChild(mPanel.ElementObj, mIcon.ElementObj);
            gemTran = mPanel.ElementObj.transform.GetChild(0);
        }
        else
        {
            gemTran = mPanel.ElementObj.transform.GetChild(0);
            if (null == gemTran)
            {
                MyLog.LogError("Error : null reference");
                return;
            }

            gemTran.gameObject.SetActive(true);
            UITexture tex = mPanel.ElementObj.GetComponentInChildren<UITexture>();
            if (tex != null)
            {
                tex.mainTexture = mIcon.texture;
            }
            
        }
        

        mSound = SingletonObject<CMusicManager>.GetInst().CreateUISound(1181);
        mPanel.CreateParticle(10001704);

        // Reads the burst length from the effect table only while mTime still holds its default,
        // so most gems skip the lookup.
        if (mTime != 0.41f) return;
        UIEffectContent mEffectContent = HolderManager.m_UIEffectHolder.GetStaticInfo(10001703);
        if (mEffectContent != null)
        {
            mTime = mEffectContent.Time;
        }
    }

    public void Init(Type mType)
    {
        Vector3 startPos = LocalPosition;
        // Every color ends at the same local point; only the first control point differs between
        // colors.
        Vector3 endPos = new Vector3(5, -300, 0);
        mIndex = 0;
        if (mBezier == null) mBezier = new Bezier();
        // The first control point leads away from the start by 130 (red), 250 (yellow) or 300
        // (green) along x. A value outside these three leaves the curve as it was.
        switch (mType)
        {
            case Type.yellow:
                mBezier.Init(startPos, startPos + new Vector3(250, -100, 0), endPos + new Vector3(-150, 200, 0), endPos);
                break;
            case Type.green:
                mBezier.Init(startPos, startPos + new Vector3(300, -100, 0), endPos + new Vector3(-150, 200, 0), endPos);
                break;
            case Type.red:
                mBezier.Init(startPos, startPos + new Vector3(130, -100, 0), endPos + new Vector3(-150, 200, 0), endPos);
                break;
            default:
                break;
        }
    }

    /// <summary>
    ///  移动位置
    /// </summary>
    Vector3 LocalPosition
    {
        get { return mPanel.ElementObj.transform.localPosition; }
        set { mPanel.ElementObj.transform.localPosition = value; }
    }


    /// <summary>
    /// Setting mPanel to null makes a second call do nothing.
    /// </summary>
    public void Release()
    {
        if (mPanel != null)
        {
            //释放粒子特效资源

            mPanel.ReleaceParticle();

            if (mSound != null)
            {
                mSound.Stop();
            }

            mCDynamicComponent.RemoveItem(mPanel);

            mPanel = null;
            mCDynamicComponent = null;
        }      
    }

    /// <summary>
    /// Call once per frame; returns false while the gem flies or bursts and true once the burst
    /// timer has run out.
    /// </summary>
    public bool Update()
    {

        switch (mState)
        {
            case State.fly:
                //设置LocalPosition，飞行进度达到1后进入爆炸状态
                Vector3 neePos = mBezier.GetPointAtTime(mIndex);
                LocalPosition = neePos;
                // With mSpeed 0 the samples are at 0, 0.05, 0.10 and so on; after the sample near
                // 0.95 the index reaches 1 and the state changes.
                mIndex += 0.05f + mSpeed;
                if (mIndex >= 1)
                {
                    mState = State.bomb;
                    // Replaces the flight particle 10001704 with burst 10001703, starts the mTime
                    // countdown and hides the gem so only the burst shows.
                    mPanel.ReleaceParticle();
                    mPanel.CreateParticle(10001703);
                    mTimer.SetTimer(mTime);
                    gemTran.gameObject.SetActive(false);
                }
                break;
            case State.bomb:
                //如果计时器倒计时完，就释放
                if (mTimer.IsExpired())
                {
                    mState = State.Release;
                }
                break;
            case State.Release:
                return true;
            default:
                return true;
        }
        return false;
    }
}
