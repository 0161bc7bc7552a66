/*
 * Fills one achievement card: the icon sprite, the upper-cased localized name, a progress line and
 * a progress bar sized by how far the current value is toward the next threshold. view() stores
 * the achievement and its state, then update() resolves the child components lazily through init()
 * and chooses the threshold, tint and text from the state. The two switch methods map each
 * achievement type to localization keys, and the description text ends with the progress string
 * that update() built.
 */
using UnityEngine;

public class AchievView : MonoBehaviour
{
	private tk2dTextMesh _nameText;
    private tk2dTextMesh _infoText;
    private tk2dSprite _icon;
	private tk2dSlicedSprite _progress;
	
	private Achievement _achievment;
    private int _level;

	public void view(Achievement achievement)
	{
		_achievment = achievement;
		_level = (int)_achievment.state;
		update();
	}

    /// <summary>
    /// Looks each child up only while its field is still null, so repeated update() calls search
    /// the hierarchy once; the prefab must contain these exact child paths.
    /// </summary>
    void init()
    {
		if (_nameText == null)
		{
			_nameText = transform.FindChild("Name").GetComponent<tk2dTextMesh>();
		}
		
		if (_infoText == null)
		{
			_infoText = transform.FindChild("InfoText").GetComponent<tk2dTextMesh>();
		}
		
		if (_icon == null)
		{
			_icon = transform.FindChild("IconWindow").FindChild("Icon").GetComponent<tk2dSprite>();
		}
		
		if (_progress == null)
		{
			_progress = transform.FindChild("SliderSlot").FindChild("Slider").GetComponent<tk2dSlicedSprite>();
		}
	}

	private void update()
	{
        init();
        // The sprite must be named exactly like the enum value, because ToString() of the type is
        // the lookup key.
        _icon.spriteId = _icon.GetSpriteIdByName(_achievment.type.ToString());

		// getAchievName returns null for a type without a case, and ToUpper on that would throw,
		// so every type shown needs a name key.
		_nameText.text = getAchievName(_achievment.type).ToUpper();
		_nameText.Commit();

        float level = 0;
		string progressText = string.Empty;
		// Each state measures progress toward its next threshold: while closed, currentValue 3
		// with firstLevel 10 shows "3/10" and gives level 0.3.
		if (_level == (int)AchievementState.eClosed)
		{
			_icon.color = new Color(1, 1, 1, 0.20784314f);

			progressText = _achievment.currentValue + "/" + _achievment.firstLevel;
			level = _achievment.currentValue / (float)_achievment.firstLevel;
        } 
		else if (_level == (int)AchievementState.eOpenFirst)
		{
			_icon.color = new Color(255f/255f, 163f/255f, 78f/255f);

			progressText = _achievment.currentValue + "/" + _achievment.secondLevel;
			level = _achievment.currentValue / (float)_achievment.secondLevel;
        } 
		else if (_level == (int)AchievementState.eOpenSecond)
		{
			_icon.color = Color.white;

			progressText = _achievment.currentValue + "/" + _achievment.thirdLevel;
			level = _achievment.currentValue / (float) _achievment.thirdLevel;
		} 
		else
		{
			// Any other state lands here and shows a full bar against thirdLevel, whatever
			// currentValue is.
			level = 1;
			progressText = _achievment.currentValue + "/" + _achievment.thirdLevel;
			_icon.color = new Color(255f/255f, 229f/255f, 0f/255f);
		}
       

		// The collector shows progress within its current rank of ten: 17 displays "7/10", and
		// exactly 30 is special-cased because 30 % 10 would show "0/10".
		if (_achievment.type == AchievementType.eCollector)
		{
			progressText = (_achievment.currentValue % 10).ToString() + "/10";
			if (_achievment.currentValue == 30)
			{
				progressText = "10/10";
			}
		}

		_infoText.text = getAchievInfo(_achievment.type, progressText);
		_infoText.Commit();

        // A level of zero or below hides the bar entirely rather than drawing it at its minimum
        // width.
        if (level <= 0)
		{
		    _progress.renderer.enabled = false;
		}
		else
		{
            _progress.renderer.enabled = true;
            // Width runs from 9 to 194 and Lerp clamps, so level 0.3 gives 64.5 and anything over
            // 1 stays at 194.
            _progress.dimensions = new Vector2(Mathf.Lerp(9, 194, level), _progress.dimensions.y);
		}

    }

    /// <summary>
    /// Maps each type to its localization key; several keys differ from the enum names, so this
    /// pairing is the only link between them.
    /// </summary>
    private string getAchievName(AchievementType type)
    {
        switch (type)
        {
			case AchievementType.eAccuracy:
				return 	Localizator.node["KEY_NeatSapper"].Value;
                
			case AchievementType.eAntiaircrafter:
				return 	Localizator.node["KEY_Antiaircrafter"].Value;
                
			case AchievementType.eBomber:
				return 	Localizator.node["KEY_DemolitionMan"].Value;
                
			case AchievementType.eChemicalProtection:
				return 	Localizator.node["KEY_ChemProtected"].Value;
                
			case AchievementType.eCollector:
				return 	Localizator.node["KEY_Champion"].Value;
                
			case AchievementType.eDesertFox:
				return 	Localizator.node["KEY_Medic"].Value;
                
			case AchievementType.eFleetFooted:
				return 	Localizator.node["KEY_BombRunner"].Value;
                
			case AchievementType.eHero:
				return 	Localizator.node["KEY_Hero"].Value;
                
			case AchievementType.eIntuition:
				return 	Localizator.node["KEY_Intuition"].Value;
                
			case AchievementType.eMiser:
				return 	Localizator.node["KEY_Banker"].Value;
                
			case AchievementType.eProspector:
				return 	Localizator.node["KEY_Lucky"].Value;
                
			case AchievementType.eQuickSmall:
				return 	Localizator.node["KEY_eSaboteur"].Value;
                
			case AchievementType.eSaboteur:
				return 	Localizator.node["KEY_Saboteur"].Value;
                
			case AchievementType.eSkilled:
				return 	Localizator.node["KEY_SkilledSapper"].Value;
                
			case AchievementType.eSusanin:
				return 	Localizator.node["KEY_Pathfinder"].Value;

			default:
		        return null;
        }
    }

	/// <summary>
	/// Builds the description as a localized prefix followed by the progress text from update().
	/// </summary>
	private string getAchievInfo(AchievementType type, string progressText)
	{
		switch (type)
		{
			case AchievementType.eAccuracy:
				return Localizator.node["KEY_Complete"].Value + progressText;
				
			case AchievementType.eAntiaircrafter:
				return Localizator.node["KEY_Destroy"].Value + progressText;
				
			case AchievementType.eBomber:
				return Localizator.node["KEY_Bunkers"].Value + progressText;
				
			case AchievementType.eChemicalProtection:
				return Localizator.node["KEY_Pass"].Value + progressText;
				
			case AchievementType.eCollector:
			{
				// Reads the collector's state from PlayerInfo rather than the card's own
				// achievement; state + 1 is clamped to 1..3, so a state of 0 shows rank 1 and any
				// state of 2 or more shows rank 3.
				int level = Mathf.Clamp((int)PlayerInfo.instance.getAchiev(AchievementType.eCollector).state + 1, 1, 3);
				return Localizator.node["KEY_Gain"].Value + progressText + Localizator.node["KEY_AchievementsOf"].Value + level.ToString() + Localizator.node["KEY_Rank"].Value;
			}	
			case AchievementType.eDesertFox:
				return Localizator.node["KEY_NMedKits"].Value + progressText;
				
			case AchievementType.eFleetFooted:
				return Localizator.node["KEY_Avoid"].Value + progressText;
				
			case AchievementType.eHero:
				return Localizator.node["KEY_CompleteN"].Value + progressText;
				
			case AchievementType.eIntuition:
				return Localizator.node["KEY_Detonate"].Value + progressText;
				
			case AchievementType.eMiser:
				return Localizator.node["KEY_PickUpMoney"].Value + progressText;
				
			case AchievementType.eProspector:
				return Localizator.node["KEY_PickUpBonuses"].Value + progressText;
				
			case AchievementType.eQuickSmall:
				return Localizator.node["KEY_LevelsWithTimeBonus"].Value + progressText;
				
			case AchievementType.eSaboteur:
				return Localizator.node["KEY_Cut"].Value + progressText;
				
			case AchievementType.eSkilled:
				return Localizator.node["KEY_SuccesfullyDetect"].Value + progressText;
				
			case AchievementType.eSusanin:
				return Localizator.node["KEY_UsingSwampBoots"].Value + progressText;
				
			default:
				return null;
		}
	}
}
