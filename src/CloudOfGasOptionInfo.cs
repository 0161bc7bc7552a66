/*
 * Reads three optional begin/end integer ranges (first show, wait time and lifetime) from nested
 * tables, after the base options are parsed. Each range and each bound is read on its own, so only
 * the bounds present change.
 */
using System.Collections;

/// <summary>
/// Like the airplane options, with a lifeTime range added; missing keys leave 0.
/// </summary>
public class CloudOfGasOptionInfo : LevelOptionInfo
{
	public override void parse(Hashtable optionHashtable)
	{
		base.parse(optionHashtable);
		// A key that is present but holds no Hashtable throws on the cast.
		if(optionHashtable.ContainsKey("firstShow"))
		{
			Hashtable firstShow = (Hashtable)optionHashtable["firstShow"];
			if(firstShow.ContainsKey("begin"))
			{
				// A boxed long or double here throws InvalidCastException.
				firstShowBegin = (int)firstShow["begin"];
			}
			if(firstShow.ContainsKey("end"))
			{
				firstShowEnd = (int)firstShow["end"];
			}
		}
		
		if(optionHashtable.ContainsKey("waitTime"))
		{
			Hashtable waitTime = (Hashtable)optionHashtable["waitTime"];
			if(waitTime.ContainsKey("begin"))
			{
				waitTimeBegin = (int)waitTime["begin"];
			}
			if(waitTime.ContainsKey("end"))
			{
				waitTimeEnd = (int)waitTime["end"];
			}
		}
		
		// For example {"lifeTime": {"begin": 3}} gives lifeTimeBegin 3 and lifeTimeEnd 0; begin is
		// never checked against end.
		if(optionHashtable.ContainsKey("lifeTime"))
		{
			Hashtable lifeTime = (Hashtable)optionHashtable["lifeTime"];
			if(lifeTime.ContainsKey("begin"))
			{
				lifeTimeBegin = (int)lifeTime["begin"];
			}
			if(lifeTime.ContainsKey("end"))
			{
				lifeTimeEnd = (int)lifeTime["end"];
			}
		}
	}

	public int firstShowBegin{get;set;}
	public int firstShowEnd{get;set;}
	
	public int waitTimeBegin{get;set;}
	public int waitTimeEnd{get;set;}
	
	public int lifeTimeBegin{get;set;}
	public int lifeTimeEnd{get;set;}

	public CloudOfGasOptionInfo () {
		firstShowBegin = 0;
		firstShowEnd = 0;
		
		waitTimeBegin = 0;
		waitTimeEnd = 0;
		
		lifeTimeBegin = 0;
		lifeTimeEnd = 0;
	}
}
