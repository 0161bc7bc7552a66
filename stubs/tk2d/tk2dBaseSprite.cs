// Stand-in for 2D Toolkit's tk2dBaseSprite, the base of its sprites: keeps the sprite id, colour and
// scale; sprite names get stable ids, shared by every sprite, and read back for dumps.
using System.Collections.Generic;
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	/// <summary>
	/// Ids given to names start here, above the raw ids that the code sets (e.g. 75, 76).
	/// </summary>
	private const int FirstNamedId = 1000;

	private static readonly List<string> names = new List<string>();

	public int spriteId;

	public Color color = Color.white;

	public Vector3 scale = Vector3.one;

	/// <summary>
	/// The name whose id is shown, or null for an id not given by name.
	/// </summary>
	public string CurrentSpriteName
	{
		get
		{
			int index = spriteId - FirstNamedId;
			return index >= 0 && index < names.Count ? names[index] : null;
		}
	}

	public int GetSpriteIdByName(string name)
	{
		int index = names.IndexOf(name);
		if (index < 0)
		{
			index = names.Count;
			names.Add(name);
		}
		return FirstNamedId + index;
	}
}
