/*
 * Switches every Renderer on this object and its children, cached once in Start; Hide and Show are
 * reached by name through SendMessage.
 */
using UnityEngine;

[System.Serializable]
public class MeshShowHide : MonoBehaviour {
	public bool hidden = false;
	public Component[] allRenderer;

	public virtual void Start() {
		allRenderer = GetComponentsInChildren(typeof(Renderer));
	}
	
	public virtual void Hide() {
		for (var i=0; i < allRenderer.Length; i++) {
			var R = allRenderer[i] as Renderer;
			R.enabled = false;
		}
	}
	
	public virtual void Show() {
		for (var i=0; i < allRenderer.Length; i++) {
			var R = allRenderer[i] as Renderer;
			R.enabled = true;
		}
	}
}
