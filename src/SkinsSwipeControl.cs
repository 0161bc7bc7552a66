/*
 * Scrolls a set of transforms assigned in the Inspector along local Y, driven by a SwipeControlY
 * that is limited to two positions. Every entry of obj must be assigned, or Update throws a
 * NullReferenceException.
 */
using UnityEngine;

public class SkinsSwipeControl : MonoBehaviour
{
    public Transform parent;

    public SwipeControlY swipeCtrl;

    public float minXPos;
    public float maxXPos = 120f;

    private float swipeSmoothFactor = 1f;
    private float xDist;

    [SerializeField]
    private Transform leftTop;
    [SerializeField]
    private Transform rightBot;

    public Transform[] obj = new Transform[11];

    void Start()
    {
        xDist = maxXPos - minXPos;

        if (!swipeCtrl)
            swipeCtrl = gameObject.AddComponent<SwipeControlY>();

        swipeCtrl.skipAutoSetup = true;
        swipeCtrl.clickEdgeToSwitch = false;

        Vector2 pos1 = Camera.main.WorldToScreenPoint(leftTop.position);
        Vector2 pos2 = Camera.main.WorldToScreenPoint(rightBot.position);

        swipeCtrl.SetMouseRect(new Rect(pos1.x, Screen.height - pos1.y, pos2.x - pos1.x, pos1.y - pos2.y));

        // With maxValue 1, the swipe has only positions 0 and 1, and swipeSmoothFactor becomes
        // 0.5.
        swipeCtrl.maxValue = 1;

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
            // Items are spaced xDist/2 apart; with minXPos 0 and maxXPos 120, item i sits at 60i,
            // and a full swipe shifts every item by 60.
            obj[i].localPosition = new Vector3(0.5f, minXPos + i * (xDist * swipeSmoothFactor) - swipeCtrl.smoothValue * swipeSmoothFactor * xDist, 3f);
        }
    }
}
