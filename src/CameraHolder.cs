/*
 * Declares the holder class that stores CameraContent records.
 */
using UnityEngine;

public class CameraHolder : BaseHolder<CameraContent>
{
}
