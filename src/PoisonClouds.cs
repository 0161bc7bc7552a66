using UnityEngine;
using System.Collections;

/// <summary>
/// Scene component that lets gas clouds from the level options come and go over the field. A
/// cloud poisons a 4x4 block of cells without its corners (Field.createPoisonCloud); stepping into
/// it poisons the player unless a gas mask is worn (Cell.Interact).
/// </summary>
public class PoisonClouds : MonoBehaviour
{
    /// <summary>
    /// The option gives quantity clouds, each on its own timer; the level having gas is explained
    /// once by its tutorial.
    /// </summary>
    public void addCloud(CloudOfGasOptionInfo info)
    {
        TutorialPopup.instance.showPopup(TutorialType.eGasCloud);
        for (int i = 0; i < info.quantity; i++)
        {
            StartCoroutine(Cloud(info));
        }
    }

    /// <summary>
    /// After firstShow seconds the cloud settles on rows begin..end at a random column for
    /// lifeTime seconds, then clears and comes back after waitTime seconds, for as long as the
    /// player stays on the field it first covered (survival adds fields with their own clouds).
    /// Each span is drawn anew from its begin..end range. The icons around the player are redrawn
    /// as the cloud comes and goes, as after a step, so the mask hints follow the gas.
    /// </summary>
    private IEnumerator Cloud(CloudOfGasOptionInfo info)
    {
        yield return StartCoroutine(GameFacade.instance.model.waitPlaying(Random.Range((float)info.firstShowBegin, info.firstShowEnd)));
        Field field = GameFacade.instance.field;
        while (field == GameFacade.instance.field)
        {
            int row = Mathf.Clamp(Random.Range(info.begin, info.end + 1), 0, field.length - 4);
            int column = Random.Range(0, field.width - 3);
            field.createPoisonCloud(row, column, false);
            GameFacade.instance.playerController.redrawIconsAtSameCell();
            yield return StartCoroutine(GameFacade.instance.model.waitPlaying(Random.Range((float)info.lifeTimeBegin, info.lifeTimeEnd)));
            field.createPoisonCloud(row, column, true);
            GameFacade.instance.playerController.redrawIconsAtSameCell();
            yield return StartCoroutine(GameFacade.instance.model.waitPlaying(Random.Range((float)info.waitTimeBegin, info.waitTimeEnd)));
        }
    }
}
