/*
 * Pans dragTrans inside the rect limits. Each drag delta is added to its local x and y, and the
 * result is clamped to the rect's span.
 */
using UnityEngine;

public class EasyDragCamera : MonoBehaviour
{
    public Rect rect;
    public Transform dragTrans;

    void Start()
    {
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    void Update()
    {
    }

    public void SetBounds(Vector3 center, Vector3 size)
    {
    }

    private void OnDragStart()
    {
    }

    private void OnDrag(Vector2 delta)
    {
        if (null == dragTrans)
        {
            return;
        }

        float posX = dragTrans.localPosition.x;
        float posY = dragTrans.localPosition.y;

        posX += delta.x;
        posY += delta.y;

        // For example, with rect.x -100 and width 200, a posX of 90 plus a delta of 30 gives 120,
        // which is clamped to 100.
        if (posX < rect.x)
        {
            posX = rect.x;
        }

        if (posX > rect.x + rect.width)
        {
            posX = rect.x + rect.width;
        }

        if (posY < rect.y)
        {
            posY = rect.y;
        }

        if (posY > rect.y + rect.height)
        {
            posY = rect.y + rect.height;
        }

        // Local z is always reset to 0.
        dragTrans.localPosition = new Vector3(posX, posY, 0);
    }

    private void OnDragEnd()
    {
    }
}
