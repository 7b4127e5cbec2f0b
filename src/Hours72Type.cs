public enum Hours72Type
{
    /// <summary>
    /// Hours72GetReward reports every value other than this one as a coin reward.
    /// </summary>
    level,//关卡奖励
    coin//乌龟奖励
}
