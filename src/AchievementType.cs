/// <summary>
/// Fifteen achievement values, numbered from zero in declaration order.
/// </summary>
public enum AchievementType
{
	eHero,
	eDesertFox,
	eSusanin,
	eBomber,
	eSaboteur,
	eAntiaircrafter,
	eChemicalProtection,
	eProspector,
	eIntuition,
	eQuickSmall,
	eAccuracy,
	eSkilled,
	eCollector,
	eFleetFooted,
	eMiser
}
