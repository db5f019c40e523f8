/*
 * Reveals mText on the attached UILabel one character at a time, paced by real time, and clears
 * its own state once the whole string is shown, so a new mText assigned after that starts from the
 * beginning.
 */
using UnityEngine;

/// <summary>
/// 文字动态显示效果
///根据游戏时间 增量显示字符串
/// </summary>
public class TypeWriteEffectExtend : MonoBehaviour
{
    private UILabel mLabel;
    public string mText;
    public int mOffset = 0;
    public int charsPerSecond = 120;                      //每秒显示的字符个数
    private float mNextChar = 0f;

    void Start()
    {
        GetLabelComponent();
    }

    void Update()
    {
        if (!string.IsNullOrEmpty(mText))
        {
            if (mOffset < mText.Length && enabled)
            {
                if (mNextChar <= RealTime.time)
                {
                    // 0负数没意义
                    charsPerSecond = Mathf.Max(1, charsPerSecond);

                    float delay = 1f / charsPerSecond;
                    char c = mText[mOffset];
                    // Sentence punctuation waits four times as long: at 120 characters per second
                    // a letter takes about 8 ms and a full stop about 33 ms.
                    if (c == '.' || c == '\n' || c == '!' || c == '?')
                        delay *= 4f;

                    // Eight-character NGUI color tags such as [rrggbb] and three-character ones
                    // such as [-] are skipped whole, and the increment below also reveals the
                    // character after the tag.
                    if (mOffset + 7 < mText.Length && c == '[' && mText[mOffset + 7] == ']')
                        mOffset += 8;
                    if (mOffset + 2 < mText.Length && c == '[' && mText[mOffset + 2] == ']')
                        mOffset += 3;

                    mNextChar = RealTime.time + delay;
                    mLabel.supportEncoding = true;
                    mLabel.text = mText.Substring(0, ++mOffset);
                }
            }
            else
            {
                mOffset = 0;
                mText = string.Empty;
                mNextChar = 0f;
            }
        }
    }

    private void GetLabelComponent()
    {
        if (mLabel == null)
        {
            mLabel = this.GetComponent<UILabel>();
        }
    }
}
