/*
 * A static registry that groups GameObjects under a string key. Each component registers its
 * object under its tag in Awake and removes it in OnDestroy. The static getters look up that key
 * and return the whole group, its first entry, a random entry or a component of type T.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Solsalor.GameCore;

public class ObjectTag : MonoBehaviour {

	static Dictionary<string, List<GameObject>> objects = new Dictionary<string, List<GameObject>>();

	public string tag = string.Empty;
	/// <summary>
	/// Keeps the key used at registration, so Remove finds the same list even if tag is edited
	/// later.
	/// </summary>
	private string _tag;
	void Awake () {
		Add();
	}
	void OnDestroy () {
		Remove();
	}

	private void Add()
	{
		_tag = tag;
		// Lists are created on first use and are not removed once emptied, which is why every
		// getter also checks Count.
		if (!objects.ContainsKey(_tag))
			objects.Add(_tag, new List<GameObject>());
		objects[_tag].Add(gameObject);
	}
	private void Remove()
	{
		// _tag is still null when Awake never ran, so there is nothing to remove.
		if (_tag != null && objects.ContainsKey(_tag))
			objects[_tag].Remove(gameObject);
	}

	public static List<GameObject> Get(string tag)
	{
		// Returns a copy, so callers can change the result without altering the registry.
		if (objects.ContainsKey(tag) && objects[tag].Count > 0)
			return objects[tag].ToList();

		return new List<GameObject>();
	}

	public static GameObject GetFirst(string tag)
	{
		if (objects.ContainsKey(tag) && objects[tag].Count > 0)
			return objects[tag][0];

		return null;
	}

	public static GameObject GetRandom(string tag)
	{
		if (objects.ContainsKey(tag) && objects[tag].Count > 0)
			return objects[tag].GetRandom();

		return null;
	}

	/// <summary>
	/// Objects without a T component contribute null entries to the list.
	/// </summary>
	public static List<T> Get<T>(string tag) where T : Component
	{
		if (objects.ContainsKey(tag) && objects[tag].Count > 0)
			return objects[tag].Select(x => x.GetComponent<T>()).ToList();

		return new List<T>();
	}

	public static T GetFirst<T>(string tag) where T : Component
	{
		if (objects.ContainsKey(tag) && objects[tag].Count > 0)
			return objects[tag][0].GetComponent<T>();

		return null;
	}

	public static T GetRandom<T>(string tag) where T : Component
	{
		if (objects.ContainsKey(tag) && objects[tag].Count > 0)
			return objects[tag].GetRandom().GetComponent<T>();

		return null;
	}

}
