/*
 * Holds one bonus choice for a level: a bonus class and the probability read for it.
 */
using System;

public class BonusSubOptionInfo
{
	public BonusSubOptionInfo () {
		probability = 0;
	}

	public Type type{get;set;}
	
	public float probability{get;set;}

    /// <summary>
    /// Maps a configuration name to a bonus class by exact, case-sensitive comparison; for example
    /// "swampboots" yields SwampBootBonus, while "Swampboots" matches nothing. An unknown name
    /// leaves type unchanged, and a null name throws NullReferenceException.
    /// </summary>
    public void setType(string name)
    {
        if (name.Equals("blende"))
        type = typeof(BlendeBonus);
		else
        if (name.Equals("bulletproof"))
        type = typeof(BulletproofBonus);
		else
        if (name.Equals("grenade"))
        type = typeof(GrenadeBonus);
		else
        if (name.Equals("health"))
        type = typeof(HealthBonus);
		else
        if (name.Equals("helmet"))
        type = typeof(HelmetBonus);
		else
        if (name.Equals("knife"))
        type = typeof(KnifeBonus);
		else
        if (name.Equals("mask"))
        type = typeof(MaskBonus);
		else
        if (name.Equals("nipper"))
        type = typeof(NipperBonus);
		else
        if (name.Equals("coin"))
        type = typeof(CoinBonus);
		else
        if (name.Equals("stinger"))
        type = typeof(StingerBonus);
		else
        if (name.Equals("swampboots"))
        type = typeof(SwampBootBonus);
        else
            if (name.Equals("chainsaw"))
                type = typeof(ChainsawBonus);
    }
}
