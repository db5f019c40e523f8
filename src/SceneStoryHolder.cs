using UnityEngine;

/// <summary> 场景剧情的Holder </summary>
public class SceneStoryHolder : BaseHolder<SceneStoryContent>
{
    
}
