/// <summary>
/// Three mode values: campaign, survival and random, campaign being zero.
/// </summary>
public enum GameMode
{
	eCampaign,
	eSurvival,
	eRandom
}
