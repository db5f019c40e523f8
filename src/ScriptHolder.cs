/// <summary> 脚本的Holder </summary>
public class ScriptHolder : BaseHolder<ScriptContent>
{
}
