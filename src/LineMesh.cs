/*
 * Grows a line effect (a link between two UI points) along its local x axis: from zero length to
 * the length it was set up with, over growTime seconds. Reset starts the growth again.
 */
using UnityEngine;

/// <summary>
/// 连线特效：沿本地x轴从0长度伸展到原长度
/// </summary>
public class LineMesh : MonoBehaviour
{
    // 伸展时间(秒)
    public float growTime = 0.3f;

    private float m_fullLength = -1f;
    private float m_elapsed = 0f;
    private bool m_bGrowing = false;

    void Awake()
    {
        m_fullLength = transform.localScale.x;
    }

    /// <summary>
    /// 重新播放伸展
    /// </summary>
    public void Reset()
    {
        if (m_fullLength < 0f)
        {
            m_fullLength = transform.localScale.x;
        }
        m_elapsed = 0f;
        m_bGrowing = true;
        SetLength(0f);
    }

    void Update()
    {
        if (!m_bGrowing)
        {
            return;
        }
        m_elapsed += Time.deltaTime;
        float percent = growTime > 0f ? Mathf.Clamp01(m_elapsed / growTime) : 1f;
        SetLength(m_fullLength * percent);
        if (percent >= 1f)
        {
            m_bGrowing = false;
        }
    }

    private void SetLength(float length)
    {
        Vector3 scale = transform.localScale;
        scale.x = length;
        transform.localScale = scale;
    }
}
