// Stands in for ex2D's exSprite (the game's modified one, with dynamic atlas loading that here completes at once).
using UnityEngine;

public class exSprite : exSpriteBase
{
	public exAtlas atlas;
	public int index = -1;
	// Name and guid of the shown element of the atlas.
	public string textureName;
	public string textureGUID;
	// When true, a new sprite's image is loaded as soon as it is set; when false, LoadDynamicSprite loads it.
	public bool dynamicAtlasAutoLoad = true;
	public bool loadAsync;

	bool m_LoadComplete = true;

	public void SetSprite(exAtlas _atlas, int _index, bool _useTextureOffset = true)
	{
		atlas = _atlas;
		index = _index;
		exAtlas.Element e = _atlas != null ? _atlas.GetElement(_index) : null;
		textureName = e != null ? e.name : null;
		textureGUID = e != null ? e.guid : null;
		_Changed(e);
	}

	// _guid: guid of the element (exAtlas.GetGUIDByName).
	public void SetSprite(exAtlas _atlas, string _guid, bool _useTextureOffset = true)
	{
		atlas = _atlas;
		index = _atlas != null ? _atlas.GetIndexByGUID(_guid) : -1;
		exAtlas.Element e = _atlas != null ? _atlas.GetElement(index) : null;
		textureGUID = _guid;
		textureName = e != null ? e.name : null;
		_Changed(e);
	}

	void _Changed(exAtlas.Element e)
	{
		if (e != null && e.width > 0f && e.height > 0f)
		{
			width = e.width;
			height = e.height;
		}
		m_LoadComplete = dynamicAtlasAutoLoad;
	}

	// Loads the set sprite's image; done at once. The priority is the game's DynamicAtlas.ResourceLoader.PRIORITY
	// (an enum of the game's assembly, so taken as System.Enum); it only orders loads, and none wait here.
	public void LoadDynamicSprite() { m_LoadComplete = true; }
	public void LoadDynamicSprite(System.Enum priority) { m_LoadComplete = true; }

	public void SetDynamicSpritePriority(System.Enum priority) { }

	public bool IsLoadComplete() { return m_LoadComplete; }

	// Drops a pending request; a load is never pending here, so a finished one stays and an unstarted one stays unstarted.
	public void CancelLoad() { }

	// ex2D updates the mesh before rendering; nothing is drawn here.
	public void OnPreRender() { }
}
