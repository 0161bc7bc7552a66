/*
 * Holds a JSON leaf value as text, plus a static Parse that forwards to JSONNode.Parse. Numeric
 * and bool constructors store their value through the inherited As* setters.
 */
namespace SimpleJSON
{
	public class JSONData : JSONNode
	{
		private string m_Data;

		public override string Value
		{
			get
			{
				return this.m_Data;
			}
			set
			{
				this.m_Data = value;
			}
		}

		public JSONData(string aData)
		{
			this.m_Data = aData;
		}

		public JSONData(float aData)
		{
			this.AsFloat = aData;
		}

		public JSONData(double aData)
		{
			this.AsDouble = aData;
		}

		public JSONData(bool aData)
		{
			this.AsBool = aData;
		}

		public JSONData(int aData)
		{
			this.AsInt = aData;
		}

		public override string ToString()
		{
			// Escapes m_Data and wraps it in quotes, so numbers and bools come out as quoted
			// strings too.
			return '"' + JSONNode.Escape(this.m_Data) + '"';
		}

		/// <summary>
		/// aPrefix has no effect; the output matches ToString().
		/// </summary>
		public override string ToString(string aPrefix)
		{
			return '"' + JSONNode.Escape(this.m_Data) + '"';
		}

		/// <summary>
		/// Picks the first binary tag whose round trip reproduces the stored text. It writes the
		/// value back through a scratch node as int, then float, double and bool, and compares
		/// strings each time. For example, if AsInt written back gives exactly m_Data, IntValue and
		/// the int are written. Text that matches none of them is written as a plain string under
		/// Value.
		/// </summary>
		public override void Serialize(System.IO.BinaryWriter aWriter)
		{
			JSONData scratch = new JSONData(string.Empty);
			scratch.AsInt = this.AsInt;
			if (scratch.m_Data == this.m_Data)
			{
				aWriter.Write((byte)JSONBinaryTag.IntValue);
				aWriter.Write(this.AsInt);
			}
			else
			{
				scratch.AsFloat = this.AsFloat;
				if (scratch.m_Data == this.m_Data)
				{
					aWriter.Write((byte)JSONBinaryTag.FloatValue);
					aWriter.Write(this.AsFloat);
				}
				else
				{
					scratch.AsDouble = this.AsDouble;
					if (scratch.m_Data == this.m_Data)
					{
						aWriter.Write((byte)JSONBinaryTag.DoubleValue);
						aWriter.Write(this.AsDouble);
					}
					else
					{
						scratch.AsBool = this.AsBool;
						if (scratch.m_Data == this.m_Data)
						{
							aWriter.Write((byte)JSONBinaryTag.BoolValue);
							aWriter.Write(this.AsBool);
						}
						else
						{
							aWriter.Write((byte)JSONBinaryTag.Value);
							aWriter.Write(this.m_Data);
						}
					}
				}
			}
		}
	}

	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			return JSONNode.Parse(aJSON);
		}
	}
}
