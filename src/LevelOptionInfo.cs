/*
 * Base description of one level feature read from a Hashtable: its kind, a begin/end range, a
 * quantity, a probability and a limit. parse fills only the keys that are present and leaves the
 * defaults for the rest. The defaults are begin and end 0, quantity 1, probability 0, limit 0 and
 * type eNone. Subclasses call parse first, then read their own keys.
 */
using System;
using System.Collections;

public class LevelOptionInfo {

	public enum Type {
		eNone = 0,
		eMines,
		eSwamp,
		eRock,
		eBunker,
		eWall,
		eFence,
		eBonus,
		eBigMine,
		eCloudOfGas,
		eAirplane,
		ePalm,
		eWallGate,
		eBonusGate
	};

	private Type _type;
	private int _begin;
	private int _end;
	private int _quantity;
	private float _probability;
	private int _limit;
	
	public LevelOptionInfo ()
	{
		_begin = 0;
		_end = 0;
		_quantity = 1;
		_probability = 0;
		_type = Type.eNone;
	}

	/// <summary>
	/// Exact, case-sensitive lookup: "mine" gives eMines but "Mine" gives eNone, as does any
	/// unknown name. A null name throws NullReferenceException.
	/// </summary>
	public static Type getType(string name) {
		if (name.Equals("mine")) return Type.eMines;
		if (name.Equals("swamp")) return Type.eSwamp;
		if (name.Equals("rock")) return Type.eRock;
		if (name.Equals("bunker")) return Type.eBunker;
		if (name.Equals("wall")) return Type.eWall;
		if (name.Equals("fence")) return Type.eFence;
		if (name.Equals("bonus")) return Type.eBonus;
		if (name.Equals("bigmine")) return Type.eBigMine;
        if (name.Equals("gas")) return Type.eCloudOfGas;
		if (name.Equals("airplane")) return Type.eAirplane;
        if (name.Equals("palm")) return Type.ePalm;
        if (name.Equals("wallgate")) return Type.eWallGate;
        if (name.Equals("bonusgate")) return Type.eBonusGate;
		return Type.eNone;
    }

    public Type type {
		get {
			return _type;
		}
		set {
			_type = value;
		}
	}
	
	public int begin {
		get {
			return _begin;
		}
		set {
			_begin = value;
		}
	}
	
	public int end {
		get {
			return _end;
		}
		set {
			_end = value;
		}
	}
	
	public int quantity {
		get {
			return _quantity;
		}
		set {
			_quantity = value;
		}
	}
	
	public float probability {
		get {
			return _probability;
		}
		set {
			_probability = value;
		}
	}
	
	public int limit {
		get {
			return _limit;
		}
		set {
			_limit = value;
		}
	}
	
	public virtual void parse(Hashtable optionHashtable)
	{
		if (optionHashtable.ContainsKey("begin")) {
			// Values are unboxed with exact casts: integer fields need boxed ints and probability
			// a boxed float, so a double in the table throws InvalidCastException.
			this.begin = (int)optionHashtable["begin"];
		}
		if (optionHashtable.ContainsKey("end")) {
			this.end = (int)optionHashtable["end"];
		}
		if (optionHashtable.ContainsKey("quantity")) {
			this.quantity = (int)optionHashtable["quantity"];
		}
		if (optionHashtable.ContainsKey("probability")) {
			this.probability = (float)optionHashtable["probability"];
		}
		if (optionHashtable.ContainsKey("limit")) {
			this.limit = (int)optionHashtable["limit"];
		}
		// name is read without a ContainsKey check: a missing key yields null, and getType then
		// throws.
		this.type = getType((string)optionHashtable["name"]);	
	}
}
