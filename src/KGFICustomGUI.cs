/*
 * Custom GUI contract: name, header name, icon texture and rendering.
 */
using UnityEngine;

public interface KGFICustomGUI
{
	string GetName();

	string GetHeaderName();

	Texture2D GetIcon();

	void Render();
}
