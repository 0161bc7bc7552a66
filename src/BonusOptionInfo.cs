/*
 * Parses a bonus option. After the base fields, each entry of the availableTypes array becomes a
 * BonusSubOptionInfo holding a bonus class and a probability, appended to subOptionsInfos in array
 * order.
 */
using System.Collections;
using System.Collections.Generic;


public class BonusOptionInfo : LevelOptionInfo
{

	public BonusOptionInfo () {
		subOptionsInfos = new List<BonusSubOptionInfo>();
	}

	public List<BonusSubOptionInfo> subOptionsInfos {
		get;
		private set;
	}

	public override void parse(Hashtable optionHashtable)
	{
		
		base.parse(optionHashtable);
			if(optionHashtable.ContainsKey("availableTypes")) {
				ArrayList availableTypesArray = (ArrayList)optionHashtable["availableTypes"];

				for (int i = 0; i < availableTypesArray.Count; i++) {
					BonusSubOptionInfo info = new BonusSubOptionInfo();
					// Every element must be a Hashtable or the cast throws. An entry without name
					// keeps a null type and one without probability keeps 0; both are still added.
					// Calling parse again appends further entries.
					if(((Hashtable)availableTypesArray[i]).ContainsKey("name")){
						info.setType((string)((Hashtable)availableTypesArray[i])["name"]);
					}
					if(((Hashtable)availableTypesArray[i]).ContainsKey("probability")){
						info.probability = (float)((Hashtable)availableTypesArray[i])["probability"];
					}
					subOptionsInfos.Add(info);
						
				}
			}

	}
}
