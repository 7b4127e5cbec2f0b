public enum CallBackType {
    /// <summary>
    /// The default value 0 means no callback is pending.
    /// </summary>
    None,//无回调
    interstitial,//插页
    Opened,//开启
    FailedToLoad,//加载失败
    Rewarded,//奖励
    Closed,//关闭
    Failed,//failed, other than to load
}
