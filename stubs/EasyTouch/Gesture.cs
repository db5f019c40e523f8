// Stand-in for EasyTouch's Gesture: what a touch gesture reports, here the object it picked.
using UnityEngine;

public class Gesture
{
    /// <summary>
    /// The object under the touch, or null.
    /// </summary>
    public GameObject pickObject;
}
