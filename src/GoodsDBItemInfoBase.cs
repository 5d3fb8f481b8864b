using System;

[Serializable]
public class GoodsDBItemInfoBase
{
	public string itemId;
	public string name;
	public string description;
}
