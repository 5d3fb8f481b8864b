/*
 * Serializable product code and integer price for Odnoklassniki payments.
 */
using System;

[Serializable]
public class ODKGoodsDBItemInfo
{
    public string code;
    public int price;
}
