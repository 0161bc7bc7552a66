/*
 * Data for one social leaderboard entry: identifiers, name, score, position, install flag and
 * avatar, plus a generator of sample entries.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class FriendInfo
{
	public FriendInfo ()
	{
		avatar = null;
		facebookId = string.Empty;
		gamecenterId = string.Empty;
		gamecenterPhoto = string.Empty;
		name = string.Empty;
		score = 0;
		position = 0;
		isInstaled = true;
	}

	public string facebookId{get;set;}
	public string gamecenterId{get;set;}
	public string gamecenterPhoto{get;set;}
	public string name{get;set;}
	public long score{get;set;}
	public int position{get;set;}
	public bool isInstaled{get;set;}
	public Texture2D avatar{get;set;}
	
	/// <summary>
	/// Builds 100 entries with scores 0–19999 (integer Random.Range excludes its maximum). Each
	/// entry uses its score as both name and position, so positions are not ranks and may repeat.
	/// </summary>
	public static List<FriendInfo> createTestFriends() {
		List<FriendInfo> friends = new List<FriendInfo>();
		for (int i = 0; i < 100; i++)
		{
			FriendInfo testFriend = new FriendInfo();
			testFriend.score = UnityEngine.Random.Range(0, 20000);
			testFriend.name = testFriend.score.ToString();
			testFriend.position = (int)testFriend.score;
			friends.Add(testFriend);
		}
		return friends;
	}

}
