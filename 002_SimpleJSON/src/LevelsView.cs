using UnityEngine;

/// <summary>
/// The campaign map: a marker a level ("Level1".."Level30" children, each a sprite and a button)
/// showing the level closed, open or passed with its stars. A tap on an open or passed level plays
/// it, so passed levels can be replayed.
/// </summary>
public class LevelsView : MonoBehaviour
{
    private const int LevelCount = 30;

    void Start()
    {
        for (int i = 0; i < LevelCount; i++)
        {
            int number = i;
            marker(i).GetComponent<tk2dButton>().ButtonPressedEvent += (tk2dButton a) => play(number);
        }
    }

    /// <summary>
    /// The map is shown with SetActive, so the markers are brought up to date each time.
    /// </summary>
    void OnEnable()
    {
        for (int i = 0; i < LevelCount; i++)
        {
            Level level = PlayerInfo.instance.levels[i];
            string spriteName;
            switch (level.state)
            {
                case LevelState.eClosed:
                    spriteName = "UiLevelClosed";
                    break;
                case LevelState.eOpen:
                    spriteName = "UiLevelOpen";
                    break;
                default:
                    spriteName = "UiLevelStars" + level.stars;
                    break;
            }
            tk2dSprite sprite = marker(i).GetComponent<tk2dSprite>();
            sprite.spriteId = sprite.GetSpriteIdByName(spriteName);
        }
    }

    private Transform marker(int index)
    {
        return transform.FindChild("Level" + (index + 1));
    }

    /// <summary>
    /// Closed levels, and every level while the campaign has no lives left, do not start.
    /// </summary>
    private void play(int number)
    {
        if (PlayerInfo.instance.levels[number].state == LevelState.eClosed || PlayerInfo.instance.globalHp == 0)
        {
            return;
        }
        MenuController.Instance.ShowWaitBackground();
        PlayerInfo.instance.gameMode = GameMode.eCampaign;
        PlayerInfo.instance.currentLevel = number;
        Application.LoadLevel("GAME2");
    }
}
