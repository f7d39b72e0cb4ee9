/// <summary>
/// One reward entry: what kind, which code for troops and items, and how many.
/// </summary>
[System.Serializable]
public class GameReward
{
    public RewardType rewardType;
    public string rewardCode;
    public int amount;

    public GameReward(RewardType rewardType, string rewardCode = null, int amount = 0)
    {
        this.rewardType = rewardType;
        this.rewardCode = rewardCode;
        this.amount = amount;
    }
}
