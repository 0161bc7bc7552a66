// Stand-in for 2D Toolkit's tk2dTextMesh: keeps the text, colour and scale that would be drawn.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";

	public Color color = Color.white;

	public Vector3 scale = Vector3.one;

	/// <summary>
	/// tk2d rebuilds the text mesh here; with no mesh to build, text, colour and scale are read as
	/// they are set.
	/// </summary>
	public void Commit()
	{
	}
}
