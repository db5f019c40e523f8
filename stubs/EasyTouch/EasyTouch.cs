// Stand-in for EasyTouch's EasyTouch: the touch-gesture hub whose static callbacks scripts hook into. No device input arrives, so no gesture is ever raised.
using UnityEngine;

public class EasyTouch : MonoBehaviour
{
    public delegate void TouchStartHandler(Gesture gesture);

    public delegate void DragStartHandler(Gesture gesture);

    public static TouchStartHandler On_TouchStart;

    public static DragStartHandler On_DragStart;
}
