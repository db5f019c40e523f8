/*
 * A camera setting: position relative to the followed object, euler angles, field of view, and
 * follow speed (0 follows rigidly, else the lerp rate per second).
 */
using UnityEngine;
using System;

[Serializable]
public class CameraContent : BaseContent
{
    public Vector3 Offset;
    public Vector3 Rotation;
    public float FieldOfView;
    public float FollowSpeed;

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        Offset = element.vector3List[0];
        Rotation = element.vector3List[1];
        FieldOfView = element.floatList[0];
        FollowSpeed = element.floatList[1];
    }
}
