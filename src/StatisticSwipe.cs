/*
 * Shows the player's non-zero scores as a vertical list of two-item rows and scrolls it with a
 * SwipeControlY. Start filters the scores, fills the earned-coins label, builds the rows and
 * configures the control. Update then moves each row by the control's smoothValue.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class StatisticSwipe : MonoBehaviour
{
    private int objCount;

    public UnityEngine.Object itemPref;

    public SwipeControlY swipeCtrl;

    private Transform[] obj;

    private float minXPos;
    private float maxXPos = 115f;
    private float xDist;

    private float swipeSmoothFactor = 1f;

	private List<Player.ScoreType> scores;

	[SerializeField]
	private GameObject EarnedMoneyInStatistic;

	[SerializeField]
	private tk2dTextMesh statisticEarnedCoinsText;

    void Start()
    {
        objCount = Enum.GetNames(typeof(Player.ScoreType)).Length;


		scores = new List<Player.ScoreType>();

		for (int i = 0; i < objCount; i++)
		{
			// Casting the index assumes the score enum runs consecutively from zero; eHitGoalArea
			// is always left out.
			if(GameFacade.instance.player.getScore((Player.ScoreType)i) != 0 && i != (int)Player.ScoreType.eHitGoalArea)
				scores.Add((Player.ScoreType)i);
		}

		statisticEarnedCoinsText.text = "= " + GameFacade.instance.player.getScore(Player.ScoreType.eLevelCoin).ToString();
		statisticEarnedCoinsText.Commit();

		if(GameFacade.instance.player.getScore(Player.ScoreType.eLevelCoin) > 0)
		{
			// Only ever switched on here, so when no coins were earned it stays in whatever state
			// the scene set.
			EarnedMoneyInStatistic.SetActive(true);
		}

		int count = scores.Count;

		// Rounds up for pairs: five scores give three rows, with the last row holding one item.
		int blockCount = count / 2 + count % 2;

		obj = new Transform[blockCount];
		int k = 0;
		GameObject block = null;
		for (int i = 0; i < count; i++)
		{
			GameObject newObj = Instantiate(itemPref) as GameObject;
			newObj.name = i.ToString();

			StatisticView view = newObj.AddComponent<StatisticView>();
			view.type = scores[i];

			// Even indices open a new row at y = -0.07 - 0.37 * k with the item on the left at x
			// -1.1; odd indices join that row at x 0.
			if (i % 2 == 0)
			{
				block = new GameObject();
				block.name = "Block";
                block.transform.parent = transform;
				block.transform.localPosition = new Vector3(0f, -0.07f - k * 0.37f, 1);

                obj[k] = block.transform;
				k++;

				newObj.transform.parent = block.transform;
				newObj.transform.localPosition = new Vector3(-1.1f, 0f, 0);
			}
			else
			{
				newObj.transform.parent = block.transform;
				newObj.transform.localPosition = new Vector3(0f, 0f, 0);
			}
		}

	    // Despite the field names these hold y values. If every score is zero, obj is empty and
	    // they keep their defaults.
	    if (blockCount > 0)
	    {
	        minXPos = obj[0].localPosition.y;
	        maxXPos = obj[blockCount - 1].localPosition.y;
	    }
		

		xDist = maxXPos - minXPos;

        if (!swipeCtrl)
        {
            swipeCtrl = gameObject.AddComponent<SwipeControlY>();
        }

        swipeCtrl.skipAutoSetup = true;
        swipeCtrl.clickEdgeToSwitch = false;
        swipeCtrl.SetMouseRect(new Rect(0, 0, Screen.width, Screen.height));

        // Negative with two rows or fewer; StattisticScroll reads this to hide its indicator.
        swipeCtrl.maxValue = obj.Length - 3;
        swipeCtrl.currentValue = 0;
        swipeCtrl.startValue = 0;
        swipeCtrl.partWidth = Screen.height / 5;


        swipeCtrl.Setup();
        swipeSmoothFactor = 1.0f / (float)(swipeCtrl.maxValue + 2);
    }

    void Update()
    {
        for (int i = 0; i < obj.Length; i++)
        {
            // With three rows or more the spacing works out to -0.37, so row i sits at -0.07 -
            // 0.37 * (i - smoothValue).
            if (obj.Length > 2)
            {
                obj[i].localPosition = new Vector3(obj[i].localPosition.x, minXPos + i * (xDist * swipeSmoothFactor) - swipeCtrl.smoothValue * swipeSmoothFactor * xDist,
                    obj[i].localPosition.z);
            }
        }
    }
}
