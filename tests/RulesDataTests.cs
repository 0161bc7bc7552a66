/*
 * Checks how the game's rule data is read: level options parsed from Hashtables built by Table,
 * the bundled levels.xml loaded through LevelsInfo, and the binary form JSONData writes. The
 * option tests call parse on fresh objects and compare whole options as tuples. The levels test
 * takes its level count from the XML file itself and asks LevelsInfo.instance for each number, so
 * the file and the loader must agree. The JSON test writes six values into one stream and reads
 * them back in the same order.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Xml;
using SimpleJSON;
using Xunit;

/// <summary>
/// The data the game reads: level options parsed from their tables, the levels file, and JSONData's
/// binary tags.
/// </summary>
public class RulesDataTests : InProcess {
	/// <summary>
	/// Builds a Hashtable from alternating keys and values, as parse receives them; an odd argument
	/// count throws IndexOutOfRangeException, and a repeated key keeps its later value.
	/// </summary>
	static Hashtable Table(params object[] pairs) {
		Hashtable table = new Hashtable();
		for (int i = 0; i < pairs.Length; i += 2) {
			table[pairs[i]] = pairs[i + 1];
		}
		return table;
	}

	[Fact]
	public void LevelOptionParsesItsKeysKeepsDefaultsForMissingOnesAndNeedsItsName() {
		LevelOptionInfo fence = new LevelOptionInfo();
		fence.parse(Table("name", "fence", "begin", 3, "end", 10, "quantity", 4, "probability", 0.5f, "limit", 2));
		Assert.Equal((LevelOptionInfo.Type.eFence, 3, 10, 4, 0.5f, 2), (fence.type, fence.begin, fence.end, fence.quantity, fence.probability, fence.limit));
		LevelOptionInfo palm = new LevelOptionInfo();
		// With only begin given, end, probability and limit stay 0 and quantity stays 1.
		palm.parse(Table("name", "palm", "begin", 3));
		Assert.Equal((LevelOptionInfo.Type.ePalm, 3, 0, 1, 0f, 0), (palm.type, palm.begin, palm.end, palm.quantity, palm.probability, palm.limit));
		LevelOptionInfo unknown = new LevelOptionInfo();
		unknown.parse(Table("name", "Mine"));
		Assert.Equal(LevelOptionInfo.Type.eNone, unknown.type);
		// A table without a name throws NullReferenceException, and a probability boxed as int
		// rather than float throws InvalidCastException.
		Assert.Throws<NullReferenceException>(() => new LevelOptionInfo().parse(Table("begin", 1)));
		Assert.Throws<InvalidCastException>(() => new LevelOptionInfo().parse(Table("name", "mine", "probability", 1)));
	}

	[Fact]
	public void OptionSubclassesParseTheirBonusTypesAndTimeRanges() {
		BonusOptionInfo bonus = new BonusOptionInfo();
		bonus.parse(Table("name", "bonus", "availableTypes", new ArrayList {
			Table("name", "swampboots", "probability", 0.5f), Table("name", "chainsaw"), Table("probability", 1f), Table("name", "key") }));
		Assert.Equal(LevelOptionInfo.Type.eBonus, bonus.type);
		// Sub-options keep their order and are kept even when no type matches: the nameless and
		// the "key" entries stay null, and a missing probability reads 0.
		Assert.Equal(new[] { typeof(SwampBootBonus), typeof(ChainsawBonus), null, null }, bonus.subOptionsInfos.Select(o => o.type));
		Assert.Equal(new[] { 0.5f, 0f, 1f, 0f }, bonus.subOptionsInfos.Select(o => o.probability));

		AirplaneOptionInfo plane = new AirplaneOptionInfo();
		// waitTime gives only end, so waitTimeBegin keeps 0 while waitTimeEnd becomes 20.
		plane.parse(Table("name", "airplane", "firstShow", Table("begin", 3, "end", 5), "waitTime", Table("end", 20)));
		Assert.Equal((LevelOptionInfo.Type.eAirplane, 3, 5, 0, 20), (plane.type, plane.firstShowBegin, plane.firstShowEnd, plane.waitTimeBegin, plane.waitTimeEnd));

		CloudOfGasOptionInfo gas = new CloudOfGasOptionInfo();
		gas.parse(Table("name", "gas", "waitTime", Table("begin", 10, "end", 15), "lifeTime", Table("begin", 4, "end", 8)));
		Assert.Equal((LevelOptionInfo.Type.eCloudOfGas, 0, 10, 15, 4, 8), (gas.type, gas.firstShowEnd, gas.waitTimeBegin, gas.waitTimeEnd, gas.lifeTimeBegin, gas.lifeTimeEnd));
	}

	[Fact]
	public void LevelsFileReadsBackEveryLevelWithItsOptionsInTheirClasses() {
		XmlDocument file = new XmlDocument();
		file.Load(Path.Combine(AppContext.BaseDirectory, "Resources", "levels.xml"));
		int count = file.DocumentElement.FirstChild.ChildNodes.Count;
		Assert.Equal(LevelsInfo.SurvivalLevel + 1, count);
		for (int number = 0; number < count; number++) {
			LevelInfo level = LevelsInfo.instance.getLevelInfo(number);
			Assert.True(level.width > 4 && level.length > level.width && level.difficulty >= level.length && level.etalonTime > 0);
			Assert.NotEmpty(level.options);
			foreach (LevelOptionInfo option in level.options) {
				Assert.NotEqual(LevelOptionInfo.Type.eNone, option.type);
				// Together these require 1 <= begin <= end <= level.length: in a 30-row level,
				// begin 3 and end 10 pass, end 31 fails.
				Assert.InRange(option.begin, 1, option.end);
				Assert.InRange(option.end, option.begin, level.length);
				Assert.Equal(option.type == LevelOptionInfo.Type.eBonus, option is BonusOptionInfo);
				Assert.Equal(option.type == LevelOptionInfo.Type.eAirplane, option is AirplaneOptionInfo);
				Assert.Equal(option.type == LevelOptionInfo.Type.eCloudOfGas, option is CloudOfGasOptionInfo);
				// A non-bonus option yields null and falls back to an empty collection, so
				// Assert.All passes without checking anything.
				Assert.All((option as BonusOptionInfo)?.subOptionsInfos ?? new(), sub => Assert.NotNull(sub.type));
			}
		}
		Assert.Throws<ArgumentOutOfRangeException>(() => LevelsInfo.instance.getLevelInfo(count));
	}

	[Fact]
	public void JsonDataSerializesUnderTheTagOfTheFirstTypeThatGivesItsTextBack() {
		// 3.141592653589793 has more digits than a float holds, so it needs the double tag; "1.50"
		// stays text, trailing zero included.
		JSONNode[] values = { new JSONData(7), new JSONData(1.5f), new JSONData(3.141592653589793), new JSONData(true), new JSONData("1.50"), new JSONData("abc") };
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
		foreach (JSONNode value in values) {
			value.Serialize(writer);
		}
		stream.Position = 0;
		BinaryReader reader = new BinaryReader(stream);
		// Each record is a one-byte JSONBinaryTag followed by its payload in BinaryWriter's
		// encoding, with a length-prefixed string for Value.
		Assert.Equal((JSONBinaryTag.IntValue, 7), ((JSONBinaryTag)reader.ReadByte(), reader.ReadInt32()));
		Assert.Equal((JSONBinaryTag.FloatValue, 1.5f), ((JSONBinaryTag)reader.ReadByte(), reader.ReadSingle()));
		Assert.Equal((JSONBinaryTag.DoubleValue, 3.141592653589793), ((JSONBinaryTag)reader.ReadByte(), reader.ReadDouble()));
		Assert.Equal((JSONBinaryTag.BoolValue, true), ((JSONBinaryTag)reader.ReadByte(), reader.ReadBoolean()));
		Assert.Equal((JSONBinaryTag.Value, "1.50"), ((JSONBinaryTag)reader.ReadByte(), reader.ReadString()));
		Assert.Equal((JSONBinaryTag.Value, "abc"), ((JSONBinaryTag)reader.ReadByte(), reader.ReadString()));
		Assert.Equal(stream.Length, stream.Position);
	}
}
