/// <summary>
/// Offer of an extra life after the campaign failed; bought like GlobalHpBonus.
/// </summary>
public class CampaignFailedGlobalHpBonus : BaseBonus
{
}
