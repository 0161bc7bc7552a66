/*
 * Displays one score entry: its name and format, and its value coloured by sign.
 */
using UnityEngine;

public class StatisticView : MonoBehaviour
{
    private tk2dTextMesh _name;
    private tk2dTextMesh _scoreText;
    private tk2dTextMesh _scoreFormat;
    private Player.ScoreType _type;

    public Player.ScoreType type
    {
        get { return _type; }
        // Setting the type redraws the entry at once, so the caller needs no separate refresh.
        set {
            _type = value;
            update();
        }
    }

    void init()
    {
		if (_name == null)
		{
			_name = transform.FindChild("Name").GetComponent<tk2dTextMesh>();
		}
		
		if (_scoreText == null)
		{
			_scoreText = transform.FindChild("ScoreWindow").FindChild("ScoreText").GetComponent<tk2dTextMesh>();
		}
		
		if (_scoreFormat == null)
		{
			_scoreFormat = transform.FindChild("ScoreWindow").FindChild("ScoreFormat").GetComponent<tk2dTextMesh>();
		}
	}

    private void update()
    {
        init();

		// eLevelCoin, eFindCoin and eFindHp entries get a yellow name; other types keep the text
		// mesh's existing colour.
		if(type == Player.ScoreType.eLevelCoin || type == Player.ScoreType.eFindCoin || type == Player.ScoreType.eFindHp)
			_name.color = Color.yellow;	
		
		_name.text = GameFacade.instance.player.getScoreName(type).ToUpper() + " : " + GameFacade.instance.player.getScoreFormat(type);
        _name.Commit();

        int s = GameFacade.instance.player.getScore(type);

        // The three branches cover every int, so the colour is always reset from any previously
        // displayed value.
        if (s > 0)
        {
            _scoreText.color = Color.green;
        }
        else if (s < 0)
        {
            _scoreText.color = Color.red;
        }
        else if (s == 0)
        {
            _scoreText.color = Color.white;
        }

		_scoreText.text = s.ToString();
		_scoreText.Commit();
    }
}
