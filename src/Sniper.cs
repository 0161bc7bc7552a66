/*
 * Singleton state machine that steps once per update call through eWait, eApear, eAtack, eDisapear
 * and back to eWait. Waiting accumulates Time.deltaTime until timeToSpawn is reached. The attack
 * plays a shot sound and hits the player for sniperDamage. clear resets only the timer, not the
 * current state.
 */
using UnityEngine;
using System;

public class Sniper {
	
    public delegate void EventHandler();
    public enum SniperState { eWait, eApear, eAtack, eDisapear };

	private Sniper(){}
	
	private static Sniper _instance = new Sniper();
	
    public static Sniper instance
	{
		get
		{
			return _instance;
		}
	}

    /// <summary>
    /// Not read anywhere.
    /// </summary>
    private const float speed = 0.2f;

    private SniperState state;

    public event EventHandler changeSniperEvent;

    public void clear()
    {
        timer = 0;
    }

    /// <summary>
    /// Each call runs one handler, so the hit lands two calls after the wait ends: eApear, then
    /// eAtack.
    /// </summary>
    public void update()
    {
        switch (state)
        {
            case SniperState.eWait:
                {
                    wait();
                    break;
                }
            case SniperState.eApear:
                {

                    apear();
                    break;
                }
            case SniperState.eAtack:
                {
                    atack();
                    break;
                }
            case SniperState.eDisapear:
                {
                    disapear();
                    break;
                }
        }
    }

    private float timeToSpawn;
    private float timer;

    /// <summary>
    /// Example: with timeToSpawn 2 and 0.5 s frames, the fourth call reaches 2. It then resets and
    /// moves on only if the player has a cell; otherwise the timer keeps growing and the check
    /// repeats each call.
    /// </summary>
    private void wait()
    {
        timer += Time.deltaTime;
        if (timer >= timeToSpawn)
        {
            if (GameFacade.instance.playerController.cell == null) return;
            timer = 0;
            state = SniperState.eApear;
        }
    }

    private void apear()
    {
        state = SniperState.eAtack;
    }

    private void atack()
    {
        SoundController.instance.playSound("SniperShot", false);        
        Player player =  GameFacade.instance.player;
        player.hit(GameOptionInfo.instance.sniperDamage, Player.HitType.eSniper);

        state = SniperState.eDisapear;
    }

    private void disapear()
    {
        state = SniperState.eWait;
    }		
}
