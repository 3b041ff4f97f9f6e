// Stands in for ex2D's exAtlas: a table of sprite elements (name, guid, size), read from JSON.
using UnityEngine;

public class exAtlas : ScriptableObject
{
	[System.Serializable]
	public class Element
	{
		public string name;
		public string guid;
		public float width;
		public float height;
	}

	public Element[] elements = new Element[0];
	// A dynamic atlas's images are loaded on demand (modified ex2D).
	public bool dynamic;
	// Optional texture the game reads for pixel-exact touch checks.
	public Texture2D touchTexture;

	// -1 when no element has that name.
	public int GetIndexByName(string _name)
	{
		if (elements == null) return -1;
		for (int i = 0; i < elements.Length; ++i)
			if (elements[i] != null && elements[i].name == _name) return i;
		return -1;
	}

	public int GetIndexByGUID(string _guid)
	{
		if (elements == null) return -1;
		for (int i = 0; i < elements.Length; ++i)
			if (elements[i] != null && elements[i].guid == _guid) return i;
		return -1;
	}

	// null when no element has that name.
	public string GetGUIDByName(string _name)
	{
		int i = GetIndexByName(_name);
		return i < 0 ? null : elements[i].guid;
	}

	// null when no element has that guid.
	public Element GetElementByGUID(string _guid)
	{
		int i = GetIndexByGUID(_guid);
		return i < 0 ? null : elements[i];
	}

	public Element GetElement(int _index)
	{
		if (elements == null || _index < 0 || _index >= elements.Length) return null;
		return elements[_index];
	}
}
