/// <summary>
/// Shop row data. The numeric and discount fields are strings shown as given.
/// </summary>
public class ShopData
{
    public int goodsTypeId;//商品类型编号
    public string goodsType = string.Empty;//--商品类型（Purchasebutton）
    public int goodsId;//--商品编号
    public string good1Number = string.Empty;//--商品1数量: 金币 500
    public string good2Number = string.Empty;//--商品2数量：无广告
    public string discount = string.Empty;//--折扣: 7.5折
    public string price = string.Empty;//--美元价
    public int goodsstateId;//商品状态编号
    public string state = string.Empty;//--商品状态（必须为English Case）
    /// <summary>
    /// Per the rule in the comment, 0 or a value above the item limit hides the item.
    /// </summary>
    public int purchaseTimes;//--可购买次数，如果为0或大于商品限购数量，则该商品不显示（这一列暂时是预留的，应该先不用填写或者可以写商品限购数量）
}
