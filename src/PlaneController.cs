using System;
using UnityEngine;
using System.Collections;

using Random = UnityEngine.Random;

/// <summary>
/// Scene component that sends the air-strike planes of the level options. A plane overhead raises
/// the danger alert and the stinger button (PlayerController.setPlaneState); unless the stinger
/// downs it (StingerBonus calls ShootDown), it strikes the player.
/// </summary>
public class PlaneController : MonoBehaviour
{
    /// <summary>
    /// Seconds from a plane's appearance to its strike: the HUD's air-strike animation runs as
    /// long (UIGamePanel hides it after 5 s).
    /// </summary>
    private const float StrikeDelay = 5f;

    public event Action OnPlaneAppear;

    private bool _isFlying;
    private bool _isShotDown;

    /// <summary>
    /// The level having planes is explained once by its tutorial.
    /// </summary>
    public void addPlane(AirplaneOptionInfo info)
    {
        TutorialPopup.instance.showPopup(TutorialType.eAirplane);
        StartCoroutine(Fly(info));
    }

    /// <summary>
    /// Downs the plane overhead; without one, nothing happens.
    /// </summary>
    public void ShootDown()
    {
        _isShotDown = _isFlying;
    }

    /// <summary>
    /// After firstShow seconds a plane comes, and another waitTime seconds after each one leaves,
    /// for as long as the player stays on the field the first one came over (survival adds fields
    /// with their own planes). One plane is overhead at a time.
    /// </summary>
    private IEnumerator Fly(AirplaneOptionInfo info)
    {
        yield return StartCoroutine(GameFacade.instance.model.waitPlaying(Random.Range((float)info.firstShowBegin, info.firstShowEnd)));
        Field field = GameFacade.instance.field;
        while (field == GameFacade.instance.field)
        {
            while (_isFlying)
            {
                yield return null;
            }
            _isFlying = true;
            _isShotDown = false;
            PlayerController playerController = GameFacade.instance.playerController;
            if (OnPlaneAppear != null)
            {
                OnPlaneAppear();
            }
            playerController.setPlaneState(true);

            float time = StrikeDelay;
            while (time > 0f && !_isShotDown)
            {
                yield return null;
                if (!GameFacade.instance.model.isPause)
                {
                    time -= Time.deltaTime;
                }
            }
            if (!_isShotDown)
            {
                ParticleBuilder.instance.PlayParticle(playerController.transform.position, "Explosion");
                GameFacade.instance.player.hit(GameOptionInfo.instance.mineDamage, Player.HitType.eOther);
            }
            playerController.setPlaneState(false);
            _isFlying = false;
            yield return StartCoroutine(GameFacade.instance.model.waitPlaying(Random.Range((float)info.waitTimeBegin, info.waitTimeEnd)));
        }
    }
}
