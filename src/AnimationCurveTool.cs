/*
 * The shapes the screens give their tweens: a straight line, a curve that starts slow and speeds
 * up (AddCurve), one that starts fast and slows down (SubCurve), one that slows at both ends
 * (VariableCurve) and one that is at the end value at once (ConstantCurve). All run from 0 to 1
 * over time 0 to 1.
 */
using UnityEngine;

public static class AnimationCurveTool
{
    public enum CurveBaseType
    {
        LinerCurve = 0,
        AddCurve = 1,
        SubCurve = 2,
        VariableCurve = 3,
        ConstantCurve = 4,
    }

    public static AnimationCurve BaseCurve(CurveBaseType type)
    {
        switch (type)
        {
            case CurveBaseType.AddCurve:
                return new AnimationCurve(new Keyframe(0f, 0f, 0f, 0f), new Keyframe(1f, 1f, 2f, 2f));
            case CurveBaseType.SubCurve:
                return new AnimationCurve(new Keyframe(0f, 0f, 2f, 2f), new Keyframe(1f, 1f, 0f, 0f));
            case CurveBaseType.VariableCurve:
                return new AnimationCurve(new Keyframe(0f, 0f, 0f, 0f), new Keyframe(1f, 1f, 0f, 0f));
            case CurveBaseType.ConstantCurve:
                return new AnimationCurve(new Keyframe(0f, 1f, 0f, 0f), new Keyframe(1f, 1f, 0f, 0f));
            default:
                return new AnimationCurve(new Keyframe(0f, 0f, 1f, 1f), new Keyframe(1f, 1f, 1f, 1f));
        }
    }
}
