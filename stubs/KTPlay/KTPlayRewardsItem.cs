// Stand-in for KTPlay's KTPlayRewardsItem: one item of a reward (its name, the game's item id text and the amount).
public class KTPlayRewardsItem
{
    public string name;
    public string typeId;
    public long value;
}
