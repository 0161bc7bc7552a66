using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// In-game pop-up that explains a game element the first time the player meets it. Each tutorial
/// is shown once per profile (PlayerInfo.Tutorial); requests made while one is open wait in turn.
/// </summary>
public class TutorialPopup : MonoBehaviour
{
    private const float HideSpeed = 5f;

    public static TutorialPopup instance { get; private set; }

    /// <summary>
    /// The window's picture tells the tutorial: its sprite is named after the TutorialType.
    /// </summary>
    [SerializeField] private tk2dSprite window;
    [SerializeField] private tk2dButton closeButton;

    private Queue<TutorialType> waiting = new Queue<TutorialType>();
    private bool isShown;
    private bool isPausing;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        window.gameObject.SetActive(false);
        closeButton.ButtonPressedEvent += delegate(tk2dButton button)
        {
            StartCoroutine(Hide());
        };
    }

    /// <summary>
    /// The tutorial is marked as seen and saved when it is asked for, so asking again before it
    /// shows does not queue it twice.
    /// </summary>
    public void showPopup(TutorialType type)
    {
        if (PlayerInfo.instance.getTutorialState(type))
        {
            return;
        }
        PlayerInfo.instance.setTutorialState(type, true);
        PlayerInfo.instance.Save();
        waiting.Enqueue(type);
    }

    /// <summary>
    /// Requests come while the field is built, before the HUD is ready, so they are shown from here
    /// once the game is playable.
    /// </summary>
    void Update()
    {
        if (!isShown && waiting.Count > 0 && UiController.Instance != null && UiController.Instance.isReady)
        {
            show(waiting.Dequeue());
        }
    }

    /// <summary>
    /// The popup is one more layer for Escape. Over the running game it pauses play and the HUD
    /// buttons; over an open layer, such as the win view, that layer has paused it already.
    /// </summary>
    private void show(TutorialType type)
    {
        UiController controller = UiController.Instance;
        isShown = true;
        window.spriteId = window.GetSpriteIdByName(type.ToString());
        window.transform.localScale = Vector3.one;
        window.gameObject.SetActive(true);

        isPausing = controller.cascade == 0;
        if (isPausing)
        {
            GameFacade.instance.model.PauseGame(true);
            controller.enableButtons(controller.gameButtons, false);
        }
        controller.isTutorial = true;
        controller.cascade++;
    }

    /// <summary>
    /// Shrinks the window away, then gives back what show took; the next waiting tutorial follows
    /// from Update. A second close while one runs is ignored.
    /// </summary>
    public IEnumerator Hide()
    {
        UiController controller = UiController.Instance;
        if (!controller.isTutorial)
        {
            yield break;
        }
        controller.isTutorial = false;
        if (controller.cascade != 0)
        {
            controller.cascade--;
        }

        while (window.transform.localScale.x > 0.1f)
        {
            window.transform.localScale -= Vector3.one * (HideSpeed * Time.deltaTime);
            yield return null;
        }
        window.gameObject.SetActive(false);

        if (isPausing)
        {
            GameFacade.instance.model.PauseGame(false);
            controller.enableButtons(controller.gameButtons, true);
        }
        isShown = false;
    }
}
