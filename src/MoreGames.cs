/*
 * Hides three buttons at startup and gives two of them press handlers. Each handler checks for a
 * connection first. With one, it asks the PlayHavenController singleton for the more-games or
 * subscribe content. Without one, it shows the localized no-connection message.
 */
using UnityEngine;

using Debug = UnityEngine.Debug;

public class MoreGames : MonoBehaviour
{
    [SerializeField]
    private tk2dButton buttonMoreGames;
    [SerializeField]
    private tk2dButton buttonSubscribe;
    [SerializeField]
    private tk2dButton buttonRare;

    void Start()
    {
        buttonRare.gameObject.SetActive(false);
            buttonMoreGames.gameObject.SetActive(false);
            buttonSubscribe.gameObject.SetActive(false);
        // PlayHavenController.Instance must already be set when a button is pressed, or this call
        // throws a NullReferenceException.
        buttonMoreGames.ButtonPressedEvent += delegate(tk2dButton a)
        {
            if (ConnectReport.HasConnection())
            {
                PlayHavenController.Instance.MoreGames();
            }
            else
            {
                ConnectReport.Show(Localizator.node["KEY_NoConnect"].Value);
            }
        };
        buttonSubscribe.ButtonPressedEvent += delegate(tk2dButton a)
        {
            if (ConnectReport.HasConnection())
            {
                PlayHavenController.Instance.Subscribe();
            }
            else
            {
                ConnectReport.Show(Localizator.node["KEY_NoConnect"].Value);
            }
        };
    }
}
