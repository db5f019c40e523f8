/*
 * Turns on-screen joystick input into movement for the player character. OnEnable subscribes to
 * the static Joystick hold and release events, and OnDisable unsubscribes from them. While the
 * stick is held, SendStickLeft stores the axis in m_x/m_y and sets IsOperation. It then rotates
 * the axis by the camera's yaw and moves the character toward a point ahead of it: the Avatar in
 * battle, the CPlayer elsewhere. On release the stored axis is cleared and the character goes back
 * to Idle. In battle, both paths ignore input while the Avatar reports IsNotCtrl.
 */
using UnityEngine;

/// <summary>
/// 联系Joystick脚本
/// </summary>
public class Move_JoyStick : SingletonBehaviour<Move_JoyStick>
{
    private int _direction;
    public bool IsOperation = false;
    public float m_x = 0.0f;
    public float m_y = 0.0f;

    /// <summary>
    /// Awake函数
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        // Keeps this object across scene loads, so one instance keeps receiving joystick events.
        Object.DontDestroyOnLoad(this);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void OnEnable()
    {
        // Clears any axis left over from before the component was disabled, so GetCurrDirection
        // starts at zero.
        m_x = 0.0f;
        m_y = 0.0f;
        IsOperation = false;
        Joystick.On_JoystickHolding += Joystick_On_JoystickHolding;
        Joystick.On_JoystickMoveEnd += Joystick_On_JoystickMoveEnd;
    }

    /// <summary>
    /// 注销控制摇杆
    /// </summary>
    private void OnDisable()
    {
        m_x = 0.0f;
        m_y = 0.0f;
        IsOperation = false;
        // Unhooks from the static events so a disabled instance stops moving the character.
        Joystick.On_JoystickHolding -= Joystick_On_JoystickHolding;
        Joystick.On_JoystickMoveEnd -= Joystick_On_JoystickMoveEnd;
    }

    /// <summary>
    /// 摇杆按住
    /// </summary>
    /// <param name="joystick"></param>
    private void Joystick_On_JoystickHolding(Joystick joystick)
    {

        SendStickLeft(joystick.JoystickAxis.x, joystick.JoystickAxis.y);
    }
    /// <summary>
    /// 摇杆移动结束
    /// </summary>
    /// <param name="joystick"></param>
    public void Joystick_On_JoystickMoveEnd(Joystick joystick)
    {
        // While the battle Avatar cannot be controlled, the stored axis and IsOperation keep their
        // last values.
        if (SingletonBehaviour<ClientMain>.GetInst().GetCurrentState() == eGameState.Battle && SingletonObject<Avatar>.GetInst().IsNotCtrl())
        { return; }

        IsOperation = false;


        m_x = 0.0f;
        m_y = 0.0f;

        //玩家停止移动
        if (SingletonBehaviour<ClientMain>.GetInst().GetCurrentState() == eGameState.Battle)
        {
            // Only a running Avatar is switched to Idle; other action states are left alone.
            if (SingletonObject<Avatar>.GetInst().GetCurrActState() == eActionState.Run)
            {
                SingletonObject<Avatar>.GetInst().EnterState(eActionState.Idle, false);
            }
        }
        else
        {
            SingletonObject<CPlayer>.GetInst().EnterState(eActionState.Idle);
        }
    }

    /// <summary>
    /// 发送摇杆左侧控制
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    public void SendStickLeft(float x, float y)
    {
        if (SingletonBehaviour<ClientMain>.GetInst().GetCurrentState() == eGameState.Battle && SingletonObject<Avatar>.GetInst().IsNotCtrl())
        { return; }

        IsOperation = true;
        m_x = x;
        m_y = y;

        if (SingletonBehaviour<ClientMain>.GetInst().GetCurrentState() == eGameState.Battle)
        {
            // The stick's y axis maps to world z. For example, axis (0,1) with a camera yaw of 90
            // becomes world direction (1,0,0).
            Vector3 direct = new Vector3(x, 0, y);
            // When there is no camera, direct stays unrotated and so follows the world axes.
            GetDirection(ref direct);

            Vector3 pos = SingletonObject<Avatar>.GetInst().GetPosition();
            // Normalizing puts the target 5 units away whatever the stick's tilt. Outside battle
            // the target is 1 unit away.
            SingletonObject<Avatar>.GetInst().Move(pos + direct.normalized * 5.0f);
        }
        else
        {
            Vector3 direct = new Vector3(x, 0, y);
            GetDirection(ref direct);

            Vector3 pos = SingletonObject<CPlayer>.GetInst().GetPosition();
            SingletonObject<CPlayer>.GetInst().SetDestPosition(pos + direct.normalized * 1.0f);
        }

    }

    /// <summary>
    /// 获得当前摇杆的方向
    /// </summary>
    /// <returns></returns>
    public Vector3 GetCurrDirection()
    {
        Vector3 direct = new Vector3(m_x, 0, m_y);
        GetDirection(ref direct);

        // Returns zero after release, because m_x and m_y are then both 0.
        return direct.normalized;
    }

    //按摇杆的方向控制玩家移动
    private bool GetDirection(ref Vector3 direct)
    {
        Camera camera = SingletonObject<CCamera>.GetInst().GetCamera();

        if (camera != null)
        {
            Transform tran = camera.transform;
            direct = TranformDirect(tran, direct);

            return true;
        }

        return false;
    }

    //根据摇杆方向获取玩家移动位置
    private Vector3 TranformDirect(Transform trans, Vector3 direct)
    {
        // Only the camera's yaw is used, so camera pitch never tilts the movement out of the
        // ground plane.
        return Quaternion.Euler(0, trans.eulerAngles.y, 0) * direct;
    }

    // Update is called once per frame
    private void Update()
    {

    }
}
