using UnityEngine;

/// <summary>
/// The campaign map: a marker a level ("Level1".."Level30" sprite children) showing the level
/// closed, open or passed with its stars.
/// </summary>
public class LevelsView : MonoBehaviour
{
    private const int LevelCount = 30;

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
}
