/// <summary>
/// What a premium reward gives: currency (of the item's CurrencyType) or a ship.
/// </summary>
public enum PremiumRewardCategory
{
	Currency,
	Ships
}
