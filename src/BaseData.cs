/// <summary>
/// Holds the key prefix that derived records prepend to stored keys.
/// </summary>
public abstract class BaseData
{
    public string gameDataStr;
    public abstract void deleteKey();
    public BaseData(string str)
    { 
        gameDataStr = str;
    }
}
