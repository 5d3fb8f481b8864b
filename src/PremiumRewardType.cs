/// <summary>
/// How the content of a premium reward is chosen.
/// </summary>
public enum PremiumRewardType
{
	RandomItem
}
