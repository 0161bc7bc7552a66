/*
 * Builds one card per achievement type in a horizontal row and scrolls it with a SwipeControl,
 * while AchievScroll slides an indicator along the same range. Both Update methods read the
 * control's smoothValue each frame, so they rely on Start having created and configured it.
 */
using UnityEngine;

public class AchievScroll : MonoBehaviour
{

	[SerializeField]
	private AchievSwipe swiper;

	[SerializeField]
	private float minX;


	[SerializeField]
	private float maxX;


	void Update()
	{
		if (swiper != null)
		{
			// Mathf.Lerp clamps its fraction, so smoothValue 6 of maxValue 12 puts the indicator
			// midway between minX and maxX.
			transform.localPosition = new Vector3(Mathf.Lerp(minX, maxX, (swiper.swipeCtrl.smoothValue / (float)swiper.swipeCtrl.maxValue)), transform.localPosition.y, transform.localPosition.z);
		}
	}
}

public class AchievSwipe : MonoBehaviour
{
	private int objCount;

	public Object itemPref;

	public SwipeControl swipeCtrl;

	private Transform[] obj;


	private float minXPos;


	private float maxXPos = 115f;
	
	private float xDist;

	private float swipeSmoothFactor = 1f;

	[SerializeField]
	private Transform leftTop;

	[SerializeField]
	private Transform rightBot;

	private void Start()
	{
		objCount = System.Enum.GetNames(typeof (AchievementType)).Length;

		obj = new Transform[objCount];
		for (int i = 0; i < objCount; i++)
		{
			Achievement achiev = PlayerInfo.instance.getAchiev((AchievementType) i);

			GameObject newObj = Instantiate(itemPref) as GameObject;

		    newObj.name = i.ToString();
			newObj.transform.parent = transform;
			// Cards start 0.75 apart from -1.12, so the third one (i = 2) sits at 0.38.
			newObj.transform.localPosition = new Vector3(-1.12f + 0.75f * i, -0.67f, 1f);

            AchievView view = newObj.AddComponent<AchievView>();
			view.view(achiev);

			obj[i] = newObj.transform;
		}


		minXPos = obj[0].localPosition.x;
		maxXPos = obj[objCount - 1].localPosition.x;
		
		xDist = maxXPos - minXPos;

		if (!swipeCtrl)
		{
			swipeCtrl = gameObject.AddComponent<SwipeControl>();
		}
        
		swipeCtrl.skipAutoSetup = true;
		swipeCtrl.clickEdgeToSwitch = true;

		Vector2 left = Camera.main.WorldToScreenPoint(leftTop.position);
		Vector2 right = Camera.main.WorldToScreenPoint(rightBot.position);
		// WorldToScreenPoint counts pixels from the bottom, so subtracting from Screen.height
		// gives a top-origin rectangle between the two marker transforms.
		swipeCtrl.SetMouseRect(new Rect(left.x, Screen.height - left.y, right.x - left.x, left.y - right.y));

		swipeCtrl.maxValue = obj.Length - 3;
		swipeCtrl.currentValue = 0;
		swipeCtrl.startValue = 0;
		swipeCtrl.partWidth = Screen.width / 4;
		swipeSmoothFactor = (1 / (float)swipeCtrl.maxValue) * 100;
		swipeCtrl.Setup();

        // This replaces the value set above. With maxValue 12 the factor is 1/14, so every
        // card is spaced xDist/14 apart and moves by that much per swipe step.
        swipeSmoothFactor = 1.0f / (float)(swipeCtrl.maxValue + 2);
    }

    void Update()
    {
        for (int i = 0; i < obj.Length; i++)
        {
            // With maxValue at count - 3, xDist times the factor equals 0.75, so this is -1.12 +
            // 0.75 * (i - smoothValue): at 0 the cards keep their Start positions, and each unit
            // of smoothValue shifts every card one slot left.
            obj[i].localPosition = new Vector3(minXPos + i * (xDist * swipeSmoothFactor) - swipeCtrl.smoothValue * swipeSmoothFactor * xDist,
                                            obj[i].localPosition.y,
                                            obj[i].localPosition.z);
        }
    }
}
