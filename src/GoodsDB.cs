using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The goods sold for real money (gold packs and the like), with their price on each platform.
/// </summary>
public class GoodsDB : MonoBehaviour
{
	private static GoodsDB _instance;

	public static GoodsDB Instance
	{
		get
		{
			if (_instance == null)
				_instance = FindObjectOfType<GoodsDB>();
			return _instance;
		}
	}

	public List<GoodsDBItemInfo> goods = new List<GoodsDBItemInfo>();

	private void Awake()
	{
		_instance = this;
	}

	public GoodsDBItemInfo GetByItemId(string itemId)
	{
		foreach (var item in goods)
		{
			if (item != null && item.itemId == itemId)
				return item;
		}
		Debug.LogError("GoodsDB: no goods with itemId " + itemId);
		return null;
	}
}
