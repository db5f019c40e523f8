/// <summary>
/// Persists an egg's home NPC ID under gameDataStr plus a fixed suffix; the getter rereads storage
/// each time and the setter saves before updating the field.
/// </summary>
public class EggData : BaseData
{
    private int homeNpcID = 0;
    public EggData(string str)
        : base(str)
    { 
    
    }
    public override void deleteKey()
    {

    }
    public int HomeNpcID
    {
        get
        {
            homeNpcID = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_EGG_HOMENPCID, true);
            return homeNpcID;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_EGG_HOMENPCID, value, true, false);
            homeNpcID = value;
        }
    }
}
