/*
 * Behaviour on the UI camera that measures the screen for layouts that must fill it: the world
 * size the camera sees, and that size expressed in the local units of a given object.
 */
using UnityEngine;

public class AnchorCamera : MonoBehaviour
{
    /// <summary>
    /// World width and height the camera shows (z is 1).
    /// </summary>
    public Vector3 GetFullScreenScale()
    {
        Camera uiCamera = gameObject.GetComponent<Camera>();
        if (uiCamera == null)
        {
            return Vector3.one;
        }
        float height = uiCamera.orthographicSize * 2f;
        float aspect = Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;
        return new Vector3(height * aspect, height, 1f);
    }

    /// <summary>
    /// A world size in the local units of trans (divided by its world scale).
    /// </summary>
    public Vector3 WorldScaleToLoaclScale(Transform trans, Vector3 worldScale)
    {
        if (trans == null)
        {
            return worldScale;
        }
        Vector3 lossy = trans.lossyScale;
        return new Vector3(lossy.x != 0f ? worldScale.x / lossy.x : 0f,
            lossy.y != 0f ? worldScale.y / lossy.y : 0f,
            lossy.z != 0f ? worldScale.z / lossy.z : 0f);
    }
}
