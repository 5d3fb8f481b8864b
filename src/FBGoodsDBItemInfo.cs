/*
 * Serializable record pairing a product identifier string with an integer price.
 */
using System;

[Serializable]
public class FBGoodsDBItemInfo
{
    public string product;
    public int price;
}
