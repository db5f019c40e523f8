/*
 * Startup step that runs in Awake when ClientMain adds it. It derives EncryptionKey from the
 * device ID and wipes PlayerPrefs when the stored device ID differs. It then loads or creates the
 * two GameGuard keys in ForverData, reseeds Unity's Random and sets collision ignores between
 * layers. Last, it creates the joystick object and applies the game's gravity.
 */
using UnityEngine;

public class LoginInit : SingletonBehaviour<LoginInit>
{
    public static int GameGuardkey1 = 0;
    public static int GameGuardkey2 = 0;
    public static string EncryptionKey = string.Empty;

    void Awake()
    {
        string str = SingletonBehaviour<ExternalInterface>.GetInst().GetID();
        EncryptionKey = SingletonBehaviour<ExternalInterface>.GetInst().GetEncryptionKey(str);
        string playerIDIOS = SingletonObject<AvatarDataManager>.GetInst().ForverData.DeviceUniqueIdentifier;
        // On the first run the ID is just stored. A different stored ID wipes all PlayerPrefs
        // before the new ID is stored, and the same ID changes nothing.
        if (string.IsNullOrEmpty(playerIDIOS))
        {
            SingletonObject<AvatarDataManager>.GetInst().ForverData.DeviceUniqueIdentifier = str;
        }
        else if (!playerIDIOS.Equals(str))
        {
            PlayerPrefs.DeleteAll();
            SingletonObject<AvatarDataManager>.GetInst().ForverData.DeviceUniqueIdentifier = str;
        }

        // A stored 0 means no key yet. Key1 is drawn from 10 to 49 and key2 from 100 to 999, since
        // the int Random.Range excludes its maximum, so a created key is never 0 and is kept on
        // later runs.
        if (SingletonObject<AvatarDataManager>.GetInst().ForverData.Key1 == 0)
        {
            GameGuardkey1 = Random.Range(10, 50);
            SingletonObject<AvatarDataManager>.GetInst().ForverData.Key1 = GameGuardkey1;
        }
        else
        {
            GameGuardkey1 = SingletonObject<AvatarDataManager>.GetInst().ForverData.Key1;
        }

        if( SingletonObject<AvatarDataManager>.GetInst().ForverData.Key2 == 0) 
        {
            GameGuardkey2 = Random.Range(100, 1000);
            SingletonObject<AvatarDataManager>.GetInst().ForverData.Key2 = GameGuardkey2;
            // Creating a new key2 also resets GameDataIndex to 0.
            SingletonObject<AvatarDataManager>.GetInst().ForverData.GameDataIndex = 0;
        }
        else
        {
            GameGuardkey2 = SingletonObject<AvatarDataManager>.GetInst().ForverData.Key2;
        }
        
        // Reseeding happens after the keys are drawn, so key generation used the earlier seed. The
        // Ticks value is truncated to int.
        Random.seed = (int)System.DateTime.Now.Ticks;

        stStateData.Init();
        IgnoreLayerCollision();
        
        // 显示摇杆
        GameObject joyStickGO = new GameObject("MoveJoyStick");
        joyStickGO.AddComponent<Move_JoyStick>();
        
        Physics.gravity = DEFINE.UNITY_SYSTEM_GRAVITY;
    }
    
    private void IgnoreLayerCollision()
    {
        // Collision ignores between layers apply in both directions; the numbers are project layer
        // indices.
        Physics.IgnoreLayerCollision(18, 15, true);
        Physics.IgnoreLayerCollision(18, 12, true);

        Physics.IgnoreLayerCollision(9, 9, true);

        Physics.IgnoreLayerCollision(9, 15, true);

        Physics.IgnoreLayerCollision(22, 11, true);
        Physics.IgnoreLayerCollision(22, 12, true);
        Physics.IgnoreLayerCollision(22, 9, true);
        Physics.IgnoreLayerCollision(22, 18, true);


        Physics.IgnoreLayerCollision(11, 23, true);
        Physics.IgnoreLayerCollision(12, 23, true);
    }
}
