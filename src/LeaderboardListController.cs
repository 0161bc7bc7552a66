/*
 * Acts as the MGListController that supplies leaderboard rows to an MGList. Game Center friends
 * arrive through PlayerInfo.gamecenterEvent, subscribed in Awake and removed in OnDestroy. The
 * handler copies the friend list, fills in scores, drops friends with a facebook id, appends the
 * current player and sorts. Update re-sorts and redraws every half second.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using SyroLio.UI.Controls;

public class LeaderboardListController : MonoBehaviour, MGListController
{
	[SerializeField]
	private GameObject itemPrefab;
	
	[SerializeField]
	private MGList facebookList;
	
	[SerializeField]
	private MGList gamecenterList;
	
	private List<FriendInfo>    facebookFriends;
	
	private List<FriendInfo>    gamecenterFriends;

	/// <summary>
	/// Seeded with the tick count, so each instance gets a different sequence.
	/// </summary>
	System.Random _random = new System.Random(Environment.TickCount);
	
	private float redrawTimer;
	
	
	private void Update()
	{
		// The timer resets to zero and drops any leftover, so at 60 fps a redraw happens about
		// every 31 frames.
		redrawTimer += Time.deltaTime;
		if(redrawTimer > 0.5f)
		{
			redrawTimer = 0.0f;
			RedrawLists();
		}
	}
	
	public void Awake()
	{
		initFriends();
		PlayerInfo.instance.gamecenterEvent += OnGamecenterFriendsChange;
	}
	
	private void OnDestroy()
	{
		PlayerInfo.instance.gamecenterEvent -= OnGamecenterFriendsChange;
	}
	
	private void OnFacebookFriendsChange()
	{
	}
	
	private void OnGamecenterFriendsChange()
	{
		// Works on a new list, so removals do not touch PlayerInfo.friends itself.
		gamecenterFriends = new List<FriendInfo>(PlayerInfo.instance.friends);
		for(int i = 0; i < gamecenterFriends.Count; i++)
		{
			gamecenterFriends[i].score = PlayerInfo.instance.GetGameCenterScore(gamecenterFriends[i].gamecenterId);
			// The score is assigned before the check. When an entry is removed, i is decremented
			// so the element that shifts into slot i is not skipped.
			if(gamecenterFriends[i].facebookId.Length > 0)
			{
				gamecenterFriends.RemoveAt(i);
				i--;
			}
		}
		// The current player is added after filtering, so "You" stays in the list even with a
		// facebook id.
		AddCurrentPlayer(gamecenterFriends);
		
		
		SortFriends(gamecenterFriends);
		gamecenterList.InvalidateData();
		RedrawLists();
	}
	
	/// <summary>
	/// Reuses a dequeued row when there is one, otherwise it instantiates the prefab. The rank
	/// written onto the friend is 1-based, e.g. row 0 shows position 1.
	/// </summary>
	public MonoBehaviour GetListRow(MGList list, int rowIndex)
	{
		MonoBehaviour rowView = list.DequeueRow();
		if(rowView == null)
		{
			GameObject go = Instantiate(itemPrefab) as GameObject;
			rowView = go.GetComponent<LeaderboardItemView>();
		}
		if(list.tag == "facebook")
		{
		}
		else
		{
			gamecenterFriends[rowIndex].position = rowIndex + 1;
			((LeaderboardItemView)rowView).SetFriendInfo(gamecenterFriends[rowIndex]);
		}

		return rowView;
	}
	
	public int GetListRowCount(MGList list)
	{
		// The list's tag picks which data source is counted.
		if(list.tag == "facebook")
		{
			return facebookFriends.Count;
		}
		else
		{
			return gamecenterFriends.Count;
		}
	}
	
	public float GetListRowHeight(MGList list)
	{
		return 0.18f;
	}
	
	/// <summary>
	/// Installed friends come first, ordered by score descending with ties broken by name.
	/// Non-installed friends follow, ordered by name. For example, installed A 100, installed B 200
	/// and non-installed C sort as B, A, C.
	/// </summary>
	private void SortFriends(List<FriendInfo> list)
	{
		list.Sort(delegate(FriendInfo friend1, FriendInfo friend2) 
		          {
			if( friend1.isInstaled &&  !friend2.isInstaled) 
				return -1;
			if(!friend1.isInstaled  && friend2.isInstaled) 
				return 1;
			if(!friend1.isInstaled  && !friend2.isInstaled) 
				return string.Compare(friend1.name, friend2.name);
			if(friend1.score < friend2.score) 
				return 1;
			if(friend1.score > friend2.score) 
				return -1;
			if(friend1.score == friend2.score) 
				return string.Compare(friend1.name, friend2.name);
			return 0;
		});	
	}
	

	
	private void AddCurrentPlayer(List<FriendInfo> list)
	{
		FriendInfo currentFriend = new FriendInfo();
		currentFriend.name 			= "You";
		currentFriend.score 		= PlayerInfo.instance.BestTotalScore();
		currentFriend.facebookId 	= PlayerInfo.instance.facebookId;
		list.Add(currentFriend);
		
		RedrawLists();
	}
	
	
	/// <summary>
	/// Starts both lists empty so GetListRowCount and sorting work before any Game Center event
	/// arrives.
	/// </summary>
	private void initFriends()
	{
		facebookFriends     = new List<FriendInfo>();
		gamecenterFriends   = new List<FriendInfo>(); 
		
		RedrawLists();
	}
	/// <summary>
	/// Re-sorts before each redraw, so the order follows any changes to the score fields.
	/// </summary>
	private void RedrawLists()
	{
		SortFriends(gamecenterFriends);
		gamecenterList.Redraw();

	}
	public string RandomString(int length)
	{
		const string chars = "0123456789abcdefghijklmnopqrstuvwxyz";
		var stringChars = new System.Text.StringBuilder(length);
		for (int i = 0; i < length; i++)
		{
			stringChars.Append(chars[_random.Next(chars.Length)]);
		}		
		return stringChars.ToString();
	}
}
