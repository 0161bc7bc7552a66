// Stand-in for the community ObjectPool script: hands out instances by type name, reusing the ones
// given back and making new ones from the prefab of that name.
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool
{
	private static ObjectPool instance;

	public static ObjectPool Instance
	{
		get { return instance ?? (instance = new ObjectPool()); }
	}

	private readonly Dictionary<string, List<GameObject>> pooled = new Dictionary<string, List<GameObject>>();

	/// <summary>
	/// A pooled instance comes back active; with none pooled, null when onlyPooled, else a new
	/// instance of the prefab named objectType.
	/// </summary>
	public GameObject GetObjectForType(string objectType, bool onlyPooled)
	{
		List<GameObject> list;
		if (pooled.TryGetValue(objectType, out list))
		{
			// Instances destroyed with their scene are dropped.
			list.RemoveAll(o => o == null);
			if (list.Count > 0)
			{
				GameObject obj = list[list.Count - 1];
				list.RemoveAt(list.Count - 1);
				obj.SetActive(true);
				return obj;
			}
		}
		if (onlyPooled)
			return null;
		GameObject made = (GameObject)Object.Instantiate(Resources.Load<GameObject>(objectType));
		made.name = objectType;
		return made;
	}

	/// <summary>
	/// Hides the instance and moves it to the root, so it outlives the object it was attached to.
	/// </summary>
	public void PoolObject(GameObject obj)
	{
		obj.SetActive(false);
		obj.transform.parent = null;
		List<GameObject> list;
		if (!pooled.TryGetValue(obj.name, out list))
			pooled[obj.name] = list = new List<GameObject>();
		list.Add(obj);
	}
}
