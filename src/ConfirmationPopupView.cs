using System;
using UnityEngine;

/// <summary>
/// Yes/no dialog. The question is a sprite named after the caller's key ("UiConfirm" + key, e.g.
/// UiConfirmQuit). The menu and the game each count it as one layer of their back-key cascade, so
/// each has its own confirm/decline pair that also closes that layer.
/// </summary>
public class ConfirmationPopupView : MonoBehaviour
{
    [SerializeField]
    private tk2dSprite question;
    [SerializeField]
    private tk2dButton yesButton;
    [SerializeField]
    private tk2dButton noButton;

    private Action _onConfirm;

    public static ConfirmationPopupView Instance { get; private set; }

    /// <summary>
    /// The dialog object stays active in the scene so that this runs; it hides itself here.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);

        yesButton.ButtonPressedEvent += (tk2dButton a) =>
        {
            if (MenuController.Instance)
            {
                ConfirmMenu();
            }
            else
            {
                Confirm2();
            }
        };
        noButton.ButtonPressedEvent += (tk2dButton a) =>
        {
            if (MenuController.Instance)
            {
                DeclineMenu();
            }
            else
            {
                Decline2();
            }
        };
    }

    /// <summary>
    /// The caller has already raised its cascade and set its isConfirm flag.
    /// </summary>
    public void Show(Action onConfirm, string key)
    {
        _onConfirm = onConfirm;
        question.spriteId = question.GetSpriteIdByName("UiConfirm" + key);
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Only the dialog on screen is confirmed; its action is let go as it closes.
    /// </summary>
    public void ConfirmMenu()
    {
        if (gameObject.activeSelf)
        {
            Action onConfirm = _onConfirm;
            DeclineMenu();
            onConfirm();
        }
    }

    public void DeclineMenu()
    {
        _onConfirm = null;
        gameObject.SetActive(false);
        MenuController.Instance.isConfirm = false;
        if (MenuController.Instance.cascade != 0)
        {
            MenuController.Instance.cascade -= 1;
        }
    }

    public void Confirm2()
    {
        if (gameObject.activeSelf)
        {
            Action onConfirm = _onConfirm;
            Decline2();
            onConfirm();
        }
    }

    public void Decline2()
    {
        _onConfirm = null;
        gameObject.SetActive(false);
        UiController.Instance.isConfirm = false;
        if (UiController.Instance.cascade != 0)
        {
            UiController.Instance.cascade -= 1;
        }
    }
}
