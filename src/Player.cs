/*
 * Tracks one player's state for a level: health, worn gear flags, armor durability, a star count,
 * bonus-pickup counters and a score table with one entry per category. Damage goes through hit,
 * which spends a spare helmet bonus or the worn helmet first, halves non-gas damage while armor is
 * worn, and switches to FatalDeathState when health reaches zero. Score changes push the new total
 * to UIGamePanel and the player view. Coin pickups go to PlayerInfo and other pickups go to the
 * inventory. Listeners learn of changes through the hp, update, bonus and state events; the gear
 * setters and changeState call their events without a null check, so they need subscribers first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Player
{
	public enum ScoreType
	{
		eOpenCells = 0,
		eOpenLines = 1,
		eFindBonuses = 2,
		eDestroyed = 3,
		eCorrectFlag = 4,
		eIncorrectFlag = 5,
		eDamage = 6,
		eUnusedBonuses = 7,
		eTime = 8,
		eRemainHealth = 9,
		eFirstAchiev = 10,
		eSecondAchiev = 11,
		eThirdAchiev = 12,
		eLevelCoin = 13,
		eFindCoin = 14,
		eFindHp = 15,
		eHitGoalArea = 16,
	}

	public enum HitType
	{
		eGas = 0,
		eSniper = 1,
		eOther = 2,
	}

	public delegate void ChangeHpHandler(float hpValue);

	public delegate void UpdateHandler();

	public delegate void ChangeStateHandler(Type stateType, bool instantly);

    public Cell atackCell { get; set; }

    public int levelCoin { get; set; }

    public GameObject atackCellObject { get; set; }

	private int _maxHp;

	private float _currentHp;

	private bool _armor;

	private int _armorDurability;

	private bool _isMask;

	private bool _isBoots;

	private bool _isHelmet;

	private int _stars;

	public int findBonusCount;

	/// <summary>
	/// Holds one entry per ScoreType, filled by initScore, so setScore, addScore and getScore can
	/// index it directly.
	/// </summary>
	private Dictionary<ScoreType, int> _score;

	private int _openLine;

	/// <summary>
	/// Values below zero are stored as 0. The count starts at 3 and each hit takes one, so 3 means
	/// no hit was taken; calculateHpScore relies on this.
	/// </summary>
	public int stars
	{
		get
		{
			return _stars;
		}
		set
		{
			if (value >= 0)
			{
				_stars = value;
				return;
			}
			_stars = 0;
		}
	}

	public event ChangeHpHandler changeCurrentHpEvent;

	public event ChangeHpHandler changeMaxHpEvent;

	public event UpdateHandler updateEvent;

	public event UpdateHandler bonusEvent;

	public event ChangeStateHandler changeStateEvent;

	public Player()
	{
		inventory = new Inventory();
		stars = 3;
		_score = new Dictionary<ScoreType, int>();
		initScore();
		levelCoin = 0;
		openLine = 0;
		findBonusCount = 0;
	}

	private void initScore()
	{
		// ScoreType values run from 0 to 16 with no gaps, so casting the loop index gives each of
		// the 17 members exactly once.
		for (int i = 0; i < Enum.GetNames(typeof(ScoreType)).Length; i++)
		{
			_score.Add((ScoreType)i, 0);
		}
	}

	public void setScore(ScoreType type, int count)
	{
		_score[type] = count;
	}

	public void addScore(ScoreType type, int count)
	{
		_score[type] += count;
		UIGamePanel.Instance.SetScore(getTotalScore());
		GameFacade.instance.view.player.ShowScore(count);
	}

	public void decreaseScore(ScoreType type, int count)
	{
		_score[type] -= count;
		Debug.Log("5_2");
		UIGamePanel.Instance.SetScore(getTotalScore());
		GameFacade.instance.view.player.ShowScore(count);
	}

	public void addScoreAnimated(ScoreType type, int count, Vector3 position)
	{
		_score[type] += count;
		UIGamePanel.Instance.SetScore(getTotalScore());
		GameFacade.instance.view.player.ShowScoreAnimated(count, position);
	}

	public int getScore(ScoreType type)
	{
		return _score[type];
	}

	/// <summary>
	/// Sums every category except level coins, found coins and found hp. For example, eOpenCells 50
	/// plus eLevelCoin 3 gives a total of 50.
	/// </summary>
	public int getTotalScore()
	{
		int total = 0;
		foreach (KeyValuePair<ScoreType, int> item in _score)
		{
			if (item.Key != Player.ScoreType.eLevelCoin && item.Key != Player.ScoreType.eFindCoin && item.Key != Player.ScoreType.eFindHp)
			{
				total += item.Value;
			}
		}
		return total;
	}

	/// <summary>
	/// Sums only the cell, line, destruction and bonus categories.
	/// </summary>
	public int getPauseScore()
	{
		return getScore(ScoreType.eOpenCells) + getScore(ScoreType.eOpenLines) + getScore(ScoreType.eDestroyed) + getScore(ScoreType.eFindBonuses);
	}

	public bool mask
	{
		get
		{
			return _isMask;
		}
		set
		{
			_isMask = value;
			updateEvent();
		}
	}

	public bool boots
	{
		get
		{
			return _isBoots;
		}
		set
		{
			_isBoots = value;
			updateEvent();
		}
	}

	public bool armor
	{
		get
		{
			return _armor;
		}
		set
		{
			_armor = value;
			updateEvent();
		}
	}

	public int armorDurability
	{
		get
		{
			return _armorDurability;
		}
		set
		{
			_armorDurability = value;
		}
	}

	public bool helmet
	{
		get
		{
			return _isHelmet;
		}
		set
		{
			_isHelmet = value;
			updateEvent();
		}
	}

	public int maxHp
	{
		get
		{
			return _maxHp;
		}
		set
		{
			_maxHp = value;
			if (this.changeMaxHpEvent != null)
			{
				this.changeMaxHpEvent(_maxHp);
			}
		}
	}

	public float currentHp
	{
		get
		{
			return _currentHp;
		}
	}

	public Inventory inventory { get; set; }

    /// <summary>
    /// The setter only raises the value. Setting 5 and then 3 leaves 5.
    /// </summary>
    public int openLine
	{
		get
		{
			return _openLine;
		}
		set
		{
			if (_openLine < value)
			{
				_openLine = value;
			}
		}
	}

	/// <summary>
	/// Coins skip the inventory. A helmet or bulletproof bonus is put into the inventory and then
	/// taken out and worn at once if none is worn; otherwise it stays there as a spare.
	/// </summary>
	public void addBonus(Type type)
	{
		findBonusCount++;
		if (type == typeof(CoinBonus))
		{
			levelCoin++;
            PlayerInfo.instance.coin++;
		}
		else
		{
			inventory.addBonus(type);
		}
		if (type == typeof(HealthBonus))
		{
			// Reports the current hp, which this method leaves unchanged.
			changeCurrentHpEvent(_currentHp);
		}
		else if (type == typeof(HelmetBonus) && !helmet)
		{
			inventory.deleteBonus(type);
			helmet = true;
		}
		else if (type == typeof(BulletproofBonus) && !armor)
		{
			inventory.deleteBonus(type);
			armor = true;
			// Each vest worn adds 4 durability, so each armored hit below uses up one point.
			_armorDurability += 4;
		}
		if (this.bonusEvent != null)
		{
			bonusEvent();
		}
	}

	public void deleteBonus(Type type)
	{
		inventory.deleteBonus(type);
		if (this.updateEvent != null)
		{
			updateEvent();
		}
		if (this.bonusEvent != null)
		{
			bonusEvent();
		}
	}

	public bool containBonus(Type type)
	{
		return inventory.isContainBonus(type);
	}

	/// <summary>
	/// Takes one star on every call, including hits that gear absorbs. The checks run in order: a
	/// spare helmet bonus, then health damage, then the worn helmet.
	/// </summary>
	public void hit(int damage, HitType hitType)
	{
		stars--;
		// A spare helmet absorbs a non-gas hit completely, and no health is lost.
		if (containBonus(typeof(HelmetBonus)) && hitType != HitType.eGas)
		{
			deleteBonus(typeof(HelmetBonus));
		}
		else if (!helmet || hitType == HitType.eGas)
		{
			if (hitType != HitType.eGas && _armor)
			{
				// Armor halves the damage. Damage 3 costs 1.5 hp.
				_currentHp -= 0.5f * damage;
				_armorDurability--;
				if (_armorDurability <= 0)
				{
					// When durability runs out, a spare vest restores 4 points and armor stays on.
					// With no spare, the armor comes off.
					if (containBonus(typeof(BulletproofBonus)))
					{
						_armorDurability += 4;
						deleteBonus(typeof(BulletproofBonus));
					}
					else
					{
						armor = false;
					}
				}
			}
			else
			{
				_currentHp -= damage;
			}
			if (_currentHp <= 0f)
			{
				_currentHp = 0f;
				changeState(typeof(FatalDeathState), true);
			}
			// Adds the fixed eDamage amount from GameConstants for each hit that reaches health.
			addScore(ScoreType.eDamage, GameConstants.ScoreTypeToInt[ScoreType.eDamage]);
			if (this.changeCurrentHpEvent != null)
			{
				changeCurrentHpEvent(_currentHp);
			}
		}
		else
		{
			helmet = false;
		}
	}

	/// <summary>
	/// Clamps at maxHp. With max 5 and current 4, heal(3) leaves 5.
	/// </summary>
	public void heal(int count)
	{
		_currentHp += count;
		if (_currentHp > _maxHp)
		{
			_currentHp = _maxHp;
		}
		if (this.changeCurrentHpEvent != null)
		{
			changeCurrentHpEvent(_currentHp);
		}
	}

	public void changeState(Type stateType, bool instantly)
	{
		changeStateEvent(stateType, instantly);
	}

	public void calculateHpScore()
	{
		if (stars == 3)
		{
            PlayerInfo.instance.addAchievProgress(AchievementType.eAccuracy, 1);
		}
		// The cast truncates before multiplying, so 2.5 hp counts as 2.
		GameFacade.instance.player.setScore(ScoreType.eRemainHealth, (int)_currentHp * GameConstants.ScoreTypeToInt[ScoreType.eRemainHealth]);
	}

	public void calculateInventoryScore()
	{
		inventory.calculateScore();
	}

	/// <summary>
	/// eHitGoalArea has no case, so it returns null.
	/// </summary>
	public string getScoreName(ScoreType type)
	{
		switch (type)
		{
		case ScoreType.eOpenCells:
			return Localizator.node["KEY_OpenedFields"].Value;
		case ScoreType.eOpenLines:
			return Localizator.node["KEY_OpenedLines"].Value;
		case ScoreType.eFindBonuses:
			return Localizator.node["KEY_FoundBonuses"].Value;
		case ScoreType.eDestroyed:
			return Localizator.node["KEY_Devastation"].Value;
		case ScoreType.eCorrectFlag:
			return Localizator.node["KEY_CorrectFlags"].Value;
		case ScoreType.eIncorrectFlag:
			return Localizator.node["KEY_IncorrectFlags"].Value;
		case ScoreType.eTime:
			return Localizator.node["KEY_TimeBonus"].Value;
		case ScoreType.eUnusedBonuses:
			return Localizator.node["KEY_UnUsedBonuses"].Value;
		case ScoreType.eRemainHealth:
			return Localizator.node["KEY_HealthRemained"].Value;
		case ScoreType.eDamage:
			return Localizator.node["KEY_Damage"].Value;
		case ScoreType.eFindCoin:
			return Localizator.node["KEY_FoundMoney"].Value;
		case ScoreType.eFindHp:
			return Localizator.node["KEY_FoundLife"].Value;
		case ScoreType.eLevelCoin:
			return Localizator.node["KEY_EarnedMoney"].Value;
		case ScoreType.eFirstAchiev:
			return Localizator.node["KEY_Achiv1Rank"].Value;
		case ScoreType.eSecondAchiev:
			return Localizator.node["KEY_Achiv2Rank"].Value;
		case ScoreType.eThirdAchiev:
			return Localizator.node["KEY_Achiv3Rank"].Value;
		default:
			return null;
		}
	}

	public string getScoreFormat(ScoreType type)
	{
		if (type == ScoreType.eTime)
		{
			// Dividing by the multiplier gives whole seconds. A value of 125 seconds formats as "
			// 2:5", because seconds are not zero-padded.
			TimeSpan timeSpan = TimeSpan.FromSeconds(getScore(type) / GameConstants.ScoreTypeToInt[type]);
			return string.Format("  {0}:{1}", timeSpan.Minutes, timeSpan.Seconds);
		}
		// Integer division turns the stored points back into a count.
		return (getScore(type) / GameConstants.ScoreTypeToInt[type]).ToString();
	}
}
