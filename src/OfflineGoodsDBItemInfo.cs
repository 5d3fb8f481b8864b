using System;

[Serializable]
public class OfflineGoodsDBItemInfo
{
	public int price;
}
