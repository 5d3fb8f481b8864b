/*
 * Serializable item identifier and integer price for mobile goods.
 */
using System;
using UnityEngine;

[Serializable]
public class MobileGoodsDBItemInfo
{
    public string item;
    public int price;
}
