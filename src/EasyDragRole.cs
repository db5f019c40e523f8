/*
 * Hooks role dragging into EasyTouch's drag-start callback while the component is enabled.
 */
using UnityEngine;


public class EasyDragRole : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnEnable()
    {
        // Plain assignment replaces any handler already set on On_DragStart.
        EasyTouch.On_DragStart = OnDragRoleStart;
    }

    void OnDisable()
    {
        // Clearing also removes a handler that another component may have set.
        EasyTouch.On_DragStart = null;
    }

    void OnDestroy()
    {
        EasyTouch.On_DragStart = null;
    }


    void OnDragRole(Gesture gesture)
    {
    }

    void OnDragRoleStart(Gesture gesture)
    {

    }

    void OnDragRoleEnd(Gesture gesture)
    {
        
    }
}
