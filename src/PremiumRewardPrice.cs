/// <summary>
/// What a premium reward is paid with: real money or watching an ad.
/// </summary>
public enum PremiumRewardPrice
{
	ByReal,
	ByAds
}
