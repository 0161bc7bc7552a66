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

		/// <summary>
		/// Always quoted, so numbers and bools built through the typed constructors also come out
		/// as JSON strings.
		/// </summary>
		public override string ToString()
		{
			return '"' + JSONNode.Escape(this.m_Data) + '"';
		}

		public override string ToString(string aPrefix)
		{
			return '"' + JSONNode.Escape(this.m_Data) + '"';
		}

		/// <summary>
		/// Each check converts the value into a scratch node and back. The first type whose text
		/// equals m_Data exactly sets the tag, trying int, float, double and bool in that order. If
		/// none match, the raw string is written under tag 3.
		/// </summary>
		public override void Serialize(System.IO.BinaryWriter aWriter)
		{
			JSONData jSONData = new JSONData(string.Empty);
			jSONData.AsInt = this.AsInt;
			if (jSONData.m_Data == this.m_Data)
			{
				aWriter.Write((byte)4);
				aWriter.Write(this.AsInt);
			}
			else
			{
				jSONData.AsFloat = this.AsFloat;
				if (jSONData.m_Data == this.m_Data)
				{
					aWriter.Write((byte)7);
					aWriter.Write(this.AsFloat);
				}
				else
				{
					jSONData.AsDouble = this.AsDouble;
					if (jSONData.m_Data == this.m_Data)
					{
						aWriter.Write((byte)5);
						aWriter.Write(this.AsDouble);
					}
					else
					{
						jSONData.AsBool = this.AsBool;
						if (jSONData.m_Data == this.m_Data)
						{
							aWriter.Write((byte)6);
							aWriter.Write(this.AsBool);
						}
						else
						{
							aWriter.Write((byte)3);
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
