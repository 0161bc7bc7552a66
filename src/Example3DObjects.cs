/*
 * Spawns eleven shelf objects from a prefab, gives each a BonusGood built from its index cast to
 * BonusType, and parents them under parent. Start sets up a SwipeControlY to read drags inside the
 * screen area spanned by two marker transforms. Update then places the shelves along local Y and
 * scrolls them all by the swipe's smooth value.
 */
using System;
using UnityEngine;

public class Example3DObjects : MonoBehaviour
{
    public Transform parent;

    public UnityEngine.Object shelfPref;

    public SwipeControlY swipeCtrl;

    public float minXPos;
    public float maxXPos = 120f;

    private float swipeSmoothFactor = 1f;
    private float xDist;

    [SerializeField]
    private Transform leftTop;
    [SerializeField]
    private Transform rightBot;

    private Transform[] obj = new Transform[11];

    void Start()
    {
        for (int i = 0; i < 11; i++)
        {
            GameObject shelfObj = Instantiate(shelfPref) as GameObject;
            shelfObj.GetComponent<ShelfView>().good = new BonusGood((BonusType)i);
            shelfObj.name = i.ToString();
            shelfObj.transform.parent = parent;
            obj[i] = shelfObj.transform;
        }

        xDist = maxXPos - minXPos;

        if (!swipeCtrl)
            swipeCtrl = gameObject.AddComponent<SwipeControlY>();

        swipeCtrl.skipAutoSetup = true;
        swipeCtrl.clickEdgeToSwitch = false;

        Vector2 pos1 = Camera.main.WorldToScreenPoint(leftTop.position);
        Vector2 pos2 = Camera.main.WorldToScreenPoint(rightBot.position);

        // Screen points have their origin at bottom-left, so leftTop's y is flipped to a
        // top-origin value, and the height is measured as leftTop above rightBot.
        swipeCtrl.SetMouseRect(new Rect(pos1.x, Screen.height - pos1.y, pos2.x - pos1.x, pos1.y - pos2.y));

        // With 11 shelves, maxValue is 7, so swiping stops once the last four shelves are showing.
        swipeCtrl.maxValue = obj.Length - 4;

        swipeCtrl.currentValue = 0;
        swipeCtrl.startValue = 0;
        swipeCtrl.partWidth = Screen.height / 5;
        swipeCtrl.Setup();
        swipeSmoothFactor = 1f / (swipeCtrl.maxValue + 1);
    }

    void Update()
    {
        for (int i = 0; i < obj.Length; i++)
        {
            // Shelf i sits at minXPos + (i - smoothValue) * xDist / 8; with minXPos 0 and maxXPos
            // 120, shelves are 15 apart, and smoothValue 7 moves every shelf down by 105.
            obj[i].localPosition = new Vector3(0.5f, minXPos + i * (xDist * swipeSmoothFactor) - swipeCtrl.smoothValue * swipeSmoothFactor * xDist, 3f);
        }
    }
}
