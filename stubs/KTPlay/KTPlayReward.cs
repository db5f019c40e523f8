// Stand-in for KTPlay's KTPlayReward: a reward the community service hands the game, a list of KTPlayRewardsItem.
using System.Collections;

public class KTPlayReward
{
    public ArrayList items = new ArrayList();
}
