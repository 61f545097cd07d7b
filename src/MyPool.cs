using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Named pools ("Enemy", "Bullet", "Effect"). An inactive pooled object is free: spawning activates one of that name
/// (or clones the prefab from Resources), despawning deactivates it and puts it back under its pool.
/// </summary>
public class MyPool : MonoBehaviour
{
	public string poolName;
	static Dictionary<string, MyPool> pools = new Dictionary<string, MyPool>();
	List<Transform> items = new List<Transform>();

	void Awake()
	{
		if (!string.IsNullOrEmpty(poolName))
			pools[poolName] = this;
	}

	// A pool that the scene lacks is made on first use.
	static MyPool Get(string pool)
	{
		MyPool p;
		if (!pools.TryGetValue(pool, out p) || p == null)
		{
			p = new GameObject(pool).AddComponent<MyPool>();
			p.poolName = pool;
			pools[pool] = p;
		}
		return p;
	}

	public static Transform SpawnObj(string pool, string name)
	{
		return SpawnObj(pool, name, Vector3.zero, Quaternion.identity);
	}

	public static Transform SpawnObj(string pool, string name, Vector3 pos, Quaternion rot)
	{
		MyPool p = Get(pool);
		p.items.RemoveAll(t => t == null);
		Transform obj = p.items.Find(t => t.name == name && !t.gameObject.activeSelf);
		if (obj == null)
		{
			Transform prefab = p.FindPrefab(name);
			if (prefab == null)
			{
				Debug.LogError("MyPool: no prefab " + name);
				return null;
			}
			obj = Instantiate(prefab, pos, rot);
			obj.name = name;
			p.items.Add(obj);
		}
		obj.parent = p.transform;
		obj.position = pos;
		obj.rotation = rot;
		obj.gameObject.SetActive(true);
		return obj;
	}

	public static void DespawnObj(string pool, Transform obj)
	{
		if (obj == null)
			return;
		MyPool p = Get(pool);
		obj.gameObject.SetActive(false);
		obj.parent = p.transform;
		if (!p.items.Contains(obj))
			p.items.Add(obj);
	}

	Transform FindPrefab(string name)
	{
		GameObject obj = Resources.Load(name) as GameObject;
		return obj != null ? obj.transform : null;
	}
}
