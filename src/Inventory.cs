/*
 * Tracks bonuses picked up during play as counts keyed by their runtime Type, next to the saved
 * stock that PlayerInfo holds. InventoryBuilder.getBonusType maps each Type to the profile's
 * BonusType, so the count and presence checks add both sources together. Removal spends the local
 * count first and only then draws on the saved stock. calculateScore scores only what is left in
 * the local bag.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Inventory {
    public Inventory() {
        _bag = new Dictionary<Type, int>();
    }

    public Dictionary<Type, int> bag {
        get {
            return _bag;
        }
        set {
            _bag = value;
        }
    }
    Dictionary<Type, int> _bag;

    public void addBonus(Type type) {
        // A type already held gains one and a new type starts at one, so no key ever holds zero.
        if(_bag.ContainsKey(type)) {
            _bag[type]++;
        } else {
            _bag.Add(type, 1);
        }
    }

    public void deleteBonus(Type type)
    {
        // Usage is counted for analytics before anything is removed, even when neither source
        // holds the type.
        CheckAnalytics(type);

        if (_bag.ContainsKey(type)) {
            // A count of one removes the key instead of leaving zero, because isContainBonus tests
            // only for the key and would report a zero entry as present.
            if(_bag[type] == 1) {
                _bag.Remove(type);
            } else {
                _bag[type]--;
            }
        } else {

            // With no local copy, one unit of the saved stock is consumed and the profile is
            // written to disk at once.
            if (PlayerInfo.instance.getBonus(InventoryBuilder.instance.getBonusType(type)) != null)
            {
                PlayerInfo.instance.deleteBonus(InventoryBuilder.instance.getBonusType(type));
                PlayerInfo.instance.Save();
            }
        }
        
    }

    void CheckAnalytics(Type type)
    {
        // Type.ToString gives the full type name, namespace included. Each check runs on its own,
        // and a type that matches none of them changes no counter.
        if (type.ToString() == "GrenadeBonus")
        {
            Analytics.NumberOfGrenadesUsedOnLevel++;
        }

        if (type.ToString() == "BulletproofBonus")
        {
            Analytics.NumberOfBodyArmorsUsedOnLevel++;
        }

        if (type.ToString() == "HelmetBonus")
        {
            Analytics.NumberOfHelmetsUsedOnLevel++;
        }

        if (type.ToString() == "MaskBonus")
        {
            Analytics.NumberOfGasMasksUsedOnLevel++;
        }

        if (type.ToString() == "NipperBonus")
        {
            Analytics.NumberOfNippersUsedOnLevel++;
        }

        if (type.ToString() == "SwampBootBonus")
        {
            Analytics.NumberOfSwampBootsUsedOnLevel++;
        }

        if (type.ToString() == "ChainsawBonus")
        {
            Analytics.NumberOfChainsawsUsedOnLevel++;
        }

        if (type.ToString() == "HealthBonus")
        {
            Analytics.NumberOfMedkitsUsedOnLevel++;
        }

        if (type.ToString() == "StingerBonus")
        {
            Analytics.NumberOfStingersUsedOnLevel++;
        }

        if (type.ToString() == "BlendeBonus")
        {
            Analytics.NumberOfDynamitsUsedOnLevel++;
        }

    }

    public int getBonusCount(Type type) {
        int counter = 0;
        if (_bag.ContainsKey(type))
        {
            counter += _bag[type];
        }
        // Both sources are added: two in the bag plus a saved GlobalBonus whose GetCount is 3
        // gives 5.
        if (PlayerInfo.instance.getBonus(InventoryBuilder.instance.getBonusType(type)) != null) {
            counter += PlayerInfo.instance.getBonus(InventoryBuilder.instance.getBonusType(type)).GetCount();
        }

        
        return counter;
    }

    public bool isContainBonus(Type type) {
        if (_bag.ContainsKey(type) || PlayerInfo.instance.getBonus(InventoryBuilder.instance.getBonusType(type)) != null) {
            return true;
        }

        return false;
    }

    public void calculateScore() {
        int unUsedBonusesCount = 0;
        // Only the local bag counts. With 2 grenades and 1 helmet left, 3 is multiplied by the
        // eUnusedBonuses score constant.
        foreach(KeyValuePair<Type, int> item in _bag) {
            unUsedBonusesCount += item.Value;
        }

        GameFacade.instance.player.setScore(Player.ScoreType.eUnusedBonuses, unUsedBonusesCount * GameConstants.ScoreTypeToInt[Player.ScoreType.eUnusedBonuses]);
    }
}
