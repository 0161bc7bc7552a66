/*
 * Builds a vertical leaderboard of friend rows and scrolls it with a SwipeControlY.
 * InitGamcenterFriends filters the player's friend list, appends the player as "You" and hands the
 * list to initFriendList, which clears old rows, sorts, ranks and instantiates new ones, then
 * configures the swipe control. Update scrolls only once rows exist, and OnDisable removes them
 * again, keeping the child named "Plane".
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LeaderboardSwipe : MonoBehaviour
{

	private int objCount;

	public UnityEngine.Object itemPref;

	public SwipeControlY swipeCtrl;

    [SerializeField]
    private float offsetX;

    [SerializeField]
    private bool isGamecenter;

    private Transform[] obj;
    private float minXPos;
    private float maxXPos = 115;
    private List<FriendInfo> friends;

	private float xDist;

	private float swipeSmoothFactor = 1f;
	

    void OnDisable()
    {
        // Walks backwards so that detaching a child does not shift the indices still to be
        // visited.
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            var child = transform.GetChild(i);
            if (child.name.Equals("Plane"))
                continue;

            child.parent = null;
            DestroyImmediate(child.gameObject);
        }

    }

	void Start()
	{
		
	}


    public void InitFacebookFriends()
    {
    }

    public void InitGamcenterFriends()
    {
	    friends = new List<FriendInfo>(PlayerInfo.instance.friends);

	    // Drops entries with a Facebook id; i-- compensates for RemoveAt shifting the next entry
	    // into the current index.
	    for (int i = 0; i < friends.Count; i++)
	    {
            if (friends[i].facebookId.Length > 0)// need not facebook friends
            {
                friends.RemoveAt(i);
                i--;
            }
        }

        FriendInfo you = new FriendInfo();
        you.name = "You";
        you.score = PlayerInfo.instance.BestTotalScore();
        friends.Add(you);

        initFriendList();
    }

    private void initFriendList()
    {
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            var child = transform.GetChild(i);
            if (child.name.Equals("Plane"))
                continue;

            child.parent = null;
            DestroyImmediate(child.gameObject);
        }

        // Installed players come first, ordered by descending score; two uninstalled entries
        // compare equal, and List.Sort is unstable, so their relative order is not preserved.
        friends.Sort((FriendInfo friend1, FriendInfo friend2) =>
        { //by installing game
            if (friend1.isInstaled && !friend2.isInstaled)
                return -1;
            if (!friend1.isInstaled && friend2.isInstaled)
                return 1;
            if (!friend1.isInstaled && !friend2.isInstaled)
                return 0;

            if (friend1.score < friend2.score)
                return 1;
            if (friend1.score > friend2.score)
                return -1;
            return 0;
        });

        objCount = friends.Count;
        int count = objCount;
        if (count > 0)
        {
            obj = new Transform[count];
            for (int i = 0; i < count; i++)
            {
                GameObject newObj = Instantiate(itemPref) as GameObject;
                newObj.name = i.ToString();
                newObj.transform.parent = transform;
                // Rows step down by 0.18 from 0.2, so the third row (i = 2) sits at -0.16.
                newObj.transform.localPosition = new Vector3(offsetX, 0.2f - i * 0.18f, 1f);

                LeaderboardItemView item = newObj.GetComponent<LeaderboardItemView>();
                var friend = friends[i];
                // Rank is 1-based and follows the sorted order.
                friend.position = i + 1;
                item.SetFriendInfo(friends[i]);

                obj[i] = newObj.transform;
            }

            // These fields hold y values here, so xDist comes out negative.
            minXPos = obj[0].localPosition.y;
            maxXPos = obj[count - 1].localPosition.y;
        }
        else
            minXPos = maxXPos = 0;

        xDist = maxXPos - minXPos;

        if (!swipeCtrl)
        {
            swipeCtrl = gameObject.AddComponent<SwipeControlY>();
        }

        swipeCtrl.skipAutoSetup = true;
        swipeCtrl.clickEdgeToSwitch = false;
        // Selects which half of the screen accepts drags: the left half for the Game Center board
        // and the right half otherwise.
        if (isGamecenter)
            swipeCtrl.SetMouseRect(new Rect(0, 0, Screen.width / 2, Screen.height));
        else
            swipeCtrl.SetMouseRect(new Rect(Screen.width / 2, 0, Screen.width / 2, Screen.height));

        swipeCtrl.maxValue = obj.Length - 3;
        swipeCtrl.currentValue = 0;
        swipeCtrl.startValue = 0;
        swipeCtrl.partWidth = Screen.height / 5;


        swipeCtrl.Setup();
        swipeSmoothFactor = 1.0f / (float)(swipeCtrl.maxValue + 2);
    }



    void Update()
    {
        if (obj == null)
            return;
    	for (int i = 0; i < obj.Length; i++)
	    {
            // Lists of six rows or fewer stay at their initial positions. Otherwise the spacing
            // works out to -0.18 again, so each row sits at 0.2 - 0.18 * (i - smoothValue) and the
            // list rises as smoothValue grows.
            if (obj.Length > 6)
            {
    		obj[i].localPosition = new Vector3(obj[i].localPosition.x ,
    											minXPos + i * (xDist * swipeSmoothFactor) - swipeCtrl.smoothValue * swipeSmoothFactor * xDist,
    											obj[i].localPosition.z);
    		}
    	}
    }		

}
