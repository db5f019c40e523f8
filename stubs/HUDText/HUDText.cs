// Stand-in for the HUDText add-on's HUDText: floating texts (one label each) that appear, stay, then rise and fade away over a few seconds, stacked newest lowest.
using System;
using System.Collections.Generic;
using UnityEngine;

public class HUDText : MonoBehaviour
{
    protected class Entry
    {
        public float time;
        public float stay;
        public float offset;
        public UILabel label;

        public float movementStart
        {
            get { return time + stay; }
        }
    }

    /// <summary>
    /// Seconds an entry takes to grow to full size.
    /// </summary>
    private const float GrowTime = 0.25f;

    /// <summary>
    /// Seconds an entry rises after its stay, and the height it rises by.
    /// </summary>
    private const float RiseTime = 3f;
    private const float RiseHeight = 40f;

    /// <summary>
    /// Seconds after its stay at which an entry starts to fade; it is gone at RiseTime.
    /// </summary>
    private const float FadeStart = 1f;

    public UIFont bitmapFont;
    public Font trueTypeFont;
    public int fontSize = 20;
    public UILabel.Effect effect = UILabel.Effect.None;
    public Color effectColor = Color.black;

    private List<Entry> mList = new List<Entry>();
    private int mCounter = 0;

    /// <summary>
    /// Shows a text (or a number, with its sign) in the colour for stayDuration seconds before it
    /// starts to rise and fade.
    /// </summary>
    public void Add(object obj, Color c, float stayDuration)
    {
        if (!enabled || obj == null)
        {
            return;
        }
        string text;
        if (obj is float || obj is double || obj is int || obj is long)
        {
            float val = Convert.ToSingle(obj);
            if (val == 0f)
            {
                return;
            }
            text = (val < 0f ? "-" : "+") + Mathf.RoundToInt(Mathf.Abs(val));
        }
        else
        {
            text = obj.ToString();
        }

        Entry ne = new Entry();
        ne.time = RealTime.time;
        ne.stay = stayDuration;
        ne.label = NGUITools.AddWidget<UILabel>(gameObject);
        ne.label.name = mCounter.ToString();
        mCounter++;
        ne.label.trueTypeFont = trueTypeFont;
        ne.label.bitmapFont = bitmapFont;
        ne.label.fontSize = fontSize;
        ne.label.effectStyle = effect;
        ne.label.effectColor = effectColor;
        ne.label.overflowMethod = UILabel.Overflow.ResizeFreely;
        ne.label.cachedTransform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
        ne.label.text = text;
        ne.label.color = c;
        mList.Add(ne);
    }

    private void OnDisable()
    {
        for (int i = mList.Count; i > 0;)
        {
            Entry ent = mList[--i];
            if (ent.label != null)
            {
                UnityEngine.Object.Destroy(ent.label.gameObject);
            }
        }
        mList.Clear();
    }

    /// <summary>
    /// Grows, lifts and fades the entries by their age and removes those that are done; each entry
    /// sits above the newer ones.
    /// </summary>
    private void Update()
    {
        float time = RealTime.time;
        for (int i = mList.Count; i > 0;)
        {
            Entry ent = mList[--i];
            float age = time - ent.time;
            float moving = time - ent.movementStart;

            float scale = Mathf.Clamp01(age / GrowTime);
            ent.label.cachedTransform.localScale = new Vector3(Mathf.Max(scale, 0.001f), Mathf.Max(scale, 0.001f), 1f);
            ent.offset = moving > 0f ? RiseHeight * Mathf.Clamp01(moving / RiseTime) : 0f;
            ent.label.alpha = moving > FadeStart ? 1f - Mathf.Clamp01((moving - FadeStart) / (RiseTime - FadeStart)) : 1f;

            if (moving >= RiseTime)
            {
                mList.RemoveAt(i);
                if (ent.label != null)
                {
                    UnityEngine.Object.Destroy(ent.label.gameObject);
                }
            }
        }

        float offset = 0f;
        for (int i = mList.Count; i > 0;)
        {
            Entry ent = mList[--i];
            offset = Mathf.Max(offset, ent.offset);
            ent.label.cachedTransform.localPosition = new Vector3(0f, offset, 0f);
            offset += Mathf.Round(ent.label.cachedTransform.localScale.y * ent.label.fontSize);
        }
    }
}
