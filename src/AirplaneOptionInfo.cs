/*
 * Extends the base level option parsing with two optional integer ranges, firstShow and waitTime.
 * Each is read from a nested table with begin and end keys, and any key that is absent leaves the
 * value at the constructor's zero.
 */
using System.Collections;
using UnityEngine;

public class AirplaneOptionInfo : LevelOptionInfo
{

	public override void parse(Hashtable optionHashtable)
	{
		base.parse(optionHashtable);
		if(optionHashtable.ContainsKey("firstShow"))
		{
			Hashtable firstShow = (Hashtable)optionHashtable["firstShow"];
			if(firstShow.ContainsKey("begin"))
			{
				// This is an unboxing cast, so the stored value must be a boxed int; a long or
				// double in the table throws InvalidCastException.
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
	}
	
	public int firstShowBegin{get;set;}
	public int firstShowEnd{get;set;}
	
	public int waitTimeBegin{get;set;}
	public int waitTimeEnd{get;set;}
	
		public AirplaneOptionInfo () {
		firstShowBegin = 0;
		firstShowEnd = 0;
		
		waitTimeBegin = 0;
		waitTimeEnd = 0;
	}
}
