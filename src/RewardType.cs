/// <summary>
/// Reward of a game event (EventReward.rewardtype): nothing, one of the six boosters, or clovers,
/// hearts or berries.
/// </summary>
public enum RewardType
{
    None,
    Booster0,
    Booster1,
    Booster2,
    Booster3,
    Booster4,
    Booster5,
    Item_Clover,
    Item_Heart,
    Item_StarwBerry,
}
