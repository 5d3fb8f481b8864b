using System;

[Serializable]
public class VKGoodsDBItemInfo
{
	public int price;
}
