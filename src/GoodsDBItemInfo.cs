/*
 * Serializable goods record that extends a base type with six nested item-info objects, one per
 * variant field, and creates all of them when the record is constructed.
 */
using System;

[Serializable]
public class GoodsDBItemInfo : GoodsDBItemInfoBase
{
    public MMGoodsDBItemInfo mmItemInfo;
    public MobileGoodsDBItemInfo mobileItemInfo;
    public ODKGoodsDBItemInfo odkItemInfo;
    public OfflineGoodsDBItemInfo offlineItemInfo;
    public VKGoodsDBItemInfo vkItemInfo;
    public FBGoodsDBItemInfo fbItemInfo;

    /// <summary>
    /// Creating each nested object here means code that reads a fresh record can access any
    /// variant's fields without a null check.
    /// </summary>
    public GoodsDBItemInfo()
    {
        mmItemInfo = new MMGoodsDBItemInfo();
        mobileItemInfo = new MobileGoodsDBItemInfo();
        odkItemInfo = new ODKGoodsDBItemInfo();
        offlineItemInfo = new OfflineGoodsDBItemInfo();
        vkItemInfo = new VKGoodsDBItemInfo();
        fbItemInfo = new FBGoodsDBItemInfo();
    }
}
