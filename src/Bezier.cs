/*
 * Cubic Bezier curve through four control points: Init sets the points, GetPointAtTime gives the
 * point at t in [0, 1] (values outside are clamped).
 */
using UnityEngine;

/// <summary>
/// 三阶贝塞尔曲线
/// </summary>
public class Bezier
{
    private Vector3 m_p0;
    private Vector3 m_p1;
    private Vector3 m_p2;
    private Vector3 m_p3;

    public Bezier()
    {
    }

    /// <summary>
    /// 起点、两个控制点、终点
    /// </summary>
    public void Init(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
    {
        m_p0 = p0;
        m_p1 = p1;
        m_p2 = p2;
        m_p3 = p3;
    }

    /// <summary>
    /// t = 0 是起点，t = 1 是终点
    /// </summary>
    public Vector3 GetPointAtTime(float t)
    {
        t = Mathf.Clamp01(t);
        float u = 1f - t;
        float uu = u * u;
        float tt = t * t;
        return m_p0 * (uu * u) + m_p1 * (3f * uu * t) + m_p2 * (3f * u * tt) + m_p3 * (tt * t);
    }
}
