using System;

[Serializable]
public class MMGoodsDBItemInfo
{
	public int price;
}
