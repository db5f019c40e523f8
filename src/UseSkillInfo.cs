/*
 * Carries a skill's target point and facing direction; both are fixed once it is constructed.
 */
using UnityEngine;

public class UseSkillInfo
{
    public readonly Vector3 specifiedPoint;
    public readonly Vector3 toward;
    public UseSkillInfo(Vector3 point, Vector3 toward)
    {
        this.specifiedPoint = point;
        this.toward = toward;
    }
}
