/// <summary>
/// Reward kinds COINS, EXP or PACK, numbered zero to two in order.
/// </summary>
public enum RewardType
{
    COINS,
    EXP,
    PACK
}
