public enum SaleFlag
{
    /// <summary>
    /// Normal is 0, the value an uninitialised field holds.
    /// </summary>
    Normal,//正常售卖
    Hot,//热销,特定角色换下的,会有特定标识
    Best,//豪华角色特有的,专属标识
}
