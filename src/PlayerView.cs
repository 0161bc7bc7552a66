using System.Collections;
using UnityEngine;

/// <summary>
/// The player as seen: the health left in the HUD's "Hp" text ("7/10"), the gear worn (the mask,
/// helmet, armour and boots children of the player object), each redrawn when the model's health
/// or gear changes, and score pop-ups: each score change shows
/// its points ("+10", "-10") in a text that rises for a second above the place it was earned, then
/// goes away.
/// </summary>
public class PlayerView
{
    private const float PopupTime = 1f;

    private Player _model;
    private tk2dTextMesh _hpText;

    public PlayerView(Player model)
    {
        _model = model;
        _hpText = GameObject.Find("Hp").GetComponent<tk2dTextMesh>();
        _model.changeCurrentHpEvent += redrawHp;
        _model.changeMaxHpEvent += redrawHp;
        _model.updateEvent += redrawGear;
    }

    private void redrawHp(float hpValue)
    {
        _hpText.text = _model.currentHp + "/" + _model.maxHp;
        _hpText.Commit();
    }

    private void redrawGear()
    {
        Transform avatar = PlayerController.Instance.transform;
        avatar.FindChild("Mask").gameObject.SetActive(_model.mask);
        avatar.FindChild("Helmet").gameObject.SetActive(_model.helmet);
        avatar.FindChild("Armor").gameObject.SetActive(_model.armor);
        avatar.FindChild("Boots").gameObject.SetActive(_model.boots);
    }

    /// <summary>
    /// Shown over the player; a zero change shows nothing.
    /// </summary>
    public void ShowScore(int count)
    {
        if (count != 0 && PlayerController.Instance != null)
        {
            ShowScoreAnimated(count, PlayerController.Instance.transform.position);
        }
    }

    public void ShowScoreAnimated(int count, Vector3 position)
    {
        GameObject popup = GameObject.Instantiate(Resources.Load("prefabs/game/ui/score"), position + Vector3.up, Quaternion.Euler(90, 0, 0)) as GameObject;
        popup.name = "Score";
        tk2dTextMesh text = popup.GetComponent<tk2dTextMesh>();
        text.text = (count > 0 ? "+" : "") + count;
        text.Commit();
        PlayerController.Instance.StartCoroutine(rise(popup.transform));
    }

    private IEnumerator rise(Transform popup)
    {
        for (float time = 0; time < PopupTime; time += Time.deltaTime)
        {
            popup.position += Vector3.forward * Time.deltaTime;
            yield return null;
        }
        Object.Destroy(popup.gameObject);
    }
}
