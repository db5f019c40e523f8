/*
 * Rotates target about its parent's vertical axis while the left mouse button is held. A drag
 * starts only if the press hits a layer-11 collider within 1000 units of mCamera. Only horizontal
 * mouse movement turns the target.
 */
using UnityEngine;

public class MuoseSpin : MonoBehaviour
{
    public Camera mCamera;
    public Transform target;

    private Vector2 startPos;
    private Vector2 lastPos;
    public float speed = 1f;
    private bool bRotate = false;

    private Vector2 scale = Vector2.one;

    // Use this for initialization
    void Start()
    {
        // With no target assigned, the component rotates its own transform.
        if (target == null)
        {
            target = transform;
        }
        startPos = Input.mousePosition;
        lastPos = startPos;
        bRotate = false;
    }

    void OnEnable()
    {
        // Ends any drag when re-enabled, since a release during the disabled time was never seen.
        bRotate = false;
    }
    // Update is called once per frame
    void Update()
    {
        if (mCamera == null)
        {
            return;
        }

        if (bRotate)
        {
            // At 60 fps the factor is about 0.0367. A 100-pixel move right then yaws the target by
            // about -1.83 degrees at speed 1.
            scale.x = Time.deltaTime + 0.02f;
            scale.y = Time.deltaTime + 0.02f;
            Vector2 tmpPos = Input.mousePosition;
            Vector2 Pos = tmpPos - lastPos;
            Pos = Vector2.Scale(Pos, scale);
            target.localRotation = Quaternion.Euler(0, -0.5f * Pos.x * speed, 0) * target.localRotation;
            lastPos = tmpPos;
        }

        startPos = Input.mousePosition;
        // Resetting lastPos every frame means the next delta covers exactly one frame of mouse
        // movement.
        lastPos = startPos;

        if (Input.GetKeyDown(KeyCode.Mouse0))
        {
            RaycastHit hit;
            Ray ray = mCamera.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit, 1000f, 1 << 11))
            {
                bRotate = true;
            }
        }
        if (Input.GetKeyUp(KeyCode.Mouse0))
        {
            bRotate = false;
        }
    }
}
