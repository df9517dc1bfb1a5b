public enum ReviewRewardState
{
    None = 0,
    GetReward = 1,
}
