/// <summary>
/// Price of a good as the current social network shows it.
/// </summary>
public class PaymentsItemInfo
{
	public int price;
	public string currency;
	public string currencyWithDeclension;
}
