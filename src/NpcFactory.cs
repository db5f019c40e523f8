/*
 * The ObjectFactory pool for NPC and monster models (battle NPCs, mercenaries, home NPCs), keyed "Npc".
 */
using GameLibrary;

public class NpcFactory : ObjectFactory
{
    public NpcFactory()
        : base("Npc")
    {
    }
}
