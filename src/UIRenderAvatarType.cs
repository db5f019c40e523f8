/*
 * Model kinds that UI model renders (NpcLoading.CreatNpc) take as their npcType: 0 = home NPC
 * table, 1 = mercenary table, 2 = monster table.
 */
namespace eProto
{
    /// <summary>
    /// UI渲染模型类型
    /// </summary>
    public static class UIRenderAvatarType
    {
        // 图鉴里显示的怪物模型，读怪物表(MonsterHolder)
        public const byte ModelType = 2;
    }
}
