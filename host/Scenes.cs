// The scenes Unity would load from its scene files: each builder places the root objects with
// their components and sets the values a scene gives (the engine fills null references with
// blank placeholders after the builder returns).
using System.Reflection;
using UnityEngine;

public static partial class Scenes {
	public static void RegisterAll() {
		Engine.RegisterScene("Menu", 1, BuildMenu);
		Engine.RegisterScene("Game2", 2, BuildGame2);
		Engine.RegisterScene("Fog", 3, BuildFog);
	}

	/// <summary>
	/// A new root object (or child, when a parent is given) at a world position.
	/// </summary>
	static GameObject Obj(string name, Vector3 position, Transform parent = null, int layer = 0) {
		GameObject go = new GameObject(name);
		go.layer = layer;
		if (parent != null) {
			go.transform.parent = parent;
		}
		go.transform.position = position;
		return go;
	}

	/// <summary>
	/// An orthographic camera looking down from a height over a point.
	/// </summary>
	static Camera Cam(string name, Vector3 position, float size) {
		Camera camera = Obj(name, position).AddComponent<Camera>();
		camera.orthographicSize = size;
		return camera;
	}

	static GameObject WithComponent<T>(string name) where T : Component {
		GameObject go = Obj(name, Vector3.zero);
		go.AddComponent<T>();
		return go;
	}

	/// <summary>
	/// Sets a serialized field, private ones too, as the scene file does.
	/// </summary>
	static void Set(object target, string field, object value) {
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
	}
}
