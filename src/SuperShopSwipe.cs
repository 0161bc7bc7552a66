/*
 * Lays out one super shop card per good in a horizontal row, attaches both a view and a controller
 * with the same good to each card, and scrolls the row with a SwipeControl. Start must run before
 * Update, which shifts the cards by the control's smoothValue each frame.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SuperShopSwipe : MonoBehaviour
{

	private int objCount;

	public UnityEngine.Object itemPref;

	public SwipeControl swipeCtrl;

    private Transform[] obj;

	private float minXPos;
	private float maxXPos = 115;

	private float xDist;
	
	private float swipeSmoothFactor = 1f;
    
	[SerializeField]
	private Transform leftTop;
	
	[SerializeField]
	private Transform rightBot;

    [SerializeField]
    private Camera cam;

    void Start()
    {
        List<SuperShopGood> goods = PlayerInfo.instance.getSuperShopGoods();


		objCount = goods.Count;

	

		obj = new Transform[objCount];
		for (int i = 0; i < objCount; i++)
		{

			GameObject newObj = Instantiate(itemPref) as GameObject;
		    newObj.name = i.ToString();
			newObj.transform.parent = transform;
			// Same row layout as the achievement list, with cards 0.75 apart from -1.12, but at z
			// 4.
			newObj.transform.localPosition = new Vector3(-1.12f + 0.75f * i, -0.67f, 4f);
			
			SuperShopView view = newObj.AddComponent<SuperShopView>();
			view.setView(goods[i]);
            SuperShopController controler = newObj.AddComponent<SuperShopController>();

            controler.setGood(goods[i]);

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

		// Uses the assigned camera rather than Camera.main to map the two markers into a
		// top-origin screen rectangle for drags.
		Vector2 left = cam.WorldToScreenPoint(leftTop.position);
		Vector2 right = cam.WorldToScreenPoint(rightBot.position);
		swipeCtrl.SetMouseRect(new Rect(left.x, Screen.height - left.y, right.x - left.x, left.y - right.y));

		swipeCtrl.maxValue = obj.Length - 3;
		swipeCtrl.currentValue = 0;
		swipeCtrl.startValue = 0;
		swipeCtrl.partWidth = Screen.width / 4 ;


		
		swipeSmoothFactor = (1 / (float)swipeCtrl.maxValue) * 100;
		swipeCtrl.Setup();

        // This overwrites the value set above, which therefore never takes effect.
        swipeSmoothFactor = 1.0f / (float)(swipeCtrl.maxValue + 2);
    }

    void Update()
    {
        for (int i = 0; i < obj.Length; i++)
        {
            // The spacing works out to 0.75, so card i sits at -1.12 + 0.75 * (i - smoothValue)
            // and the row moves one card left per unit.
            obj[i].localPosition = new Vector3(minXPos + i * (xDist * swipeSmoothFactor) - swipeCtrl.smoothValue * swipeSmoothFactor * xDist,
                                            obj[i].localPosition.y,
                                            obj[i].localPosition.z);
        }
    }
}
