using UnityEngine;

/// <summary>
/// Pop-up announcing an achievement: an achievement card (name, icon, progress) shown for a few
/// seconds.
/// </summary>
public class AchievementPopupView : MonoBehaviour
{
    [SerializeField]
    private AchievView card;
    [SerializeField]
    private float showTime = 3f;

    private float _timeLeft;

    public void Show(Achievement achievement)
    {
        gameObject.SetActive(true);
        card.view(achievement);
        _timeLeft = showTime;
    }

    void Update()
    {
        _timeLeft -= Time.deltaTime;
        if (_timeLeft <= 0)
        {
            gameObject.SetActive(false);
        }
    }
}
