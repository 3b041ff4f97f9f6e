// Stands in for ex2D's exSpriteAnimation: plays its clips by name over game time (frames are not shown).
using System.Collections.Generic;
using UnityEngine;

public class exSpriteAnimation : MonoBehaviour
{
	public exSpriteAnimClip defaultAnimation;
	public List<exSpriteAnimClip> animations = new List<exSpriteAnimClip>();
	public bool playAutomatically;

	exSpriteAnimClip m_Current;
	float m_Time;
	bool m_Playing;
	exSprite m_Sprite;
	exAtlas m_DefaultAtlas;
	int m_DefaultIndex = -1;

	void Awake() { _KeepDefaultSprite(); }

	void Start()
	{
		_KeepDefaultSprite();
		if (playAutomatically) PlayDefault();
	}

	// Remembers the sprite shown before any clip plays.
	void _KeepDefaultSprite()
	{
		if (m_Sprite != null) return;
		m_Sprite = GetComponent<exSprite>();
		if (m_Sprite == null) return;
		m_DefaultAtlas = m_Sprite.atlas;
		m_DefaultIndex = m_Sprite.index;
	}

	void Update()
	{
		if (!m_Playing || m_Current == null) return;
		m_Time += Time.deltaTime * m_Current.speed;
		if (!m_Current.loop && m_Time >= m_Current.length) m_Playing = false;
	}

	// A name the component has no clip for plays nothing (as ex2D).
	public void Play(string _name)
	{
		_KeepDefaultSprite();
		if (defaultAnimation != null && !animations.Contains(defaultAnimation)) animations.Add(defaultAnimation);
		exSpriteAnimClip clip = null;
		foreach (exSpriteAnimClip c in animations)
			if (c != null && c.name == _name) { clip = c; break; }
		if (clip == null) return;
		m_Current = clip;
		m_Time = 0f;
		m_Playing = true;
	}

	public void PlayDefault()
	{
		if (defaultAnimation != null) Play(defaultAnimation.name);
	}

	public void Stop()
	{
		m_Playing = false;
		m_Time = 0f;
	}

	// An empty name asks whether any clip is playing.
	public bool IsPlaying(string _name = "")
	{
		if (!m_Playing || m_Current == null) return false;
		return string.IsNullOrEmpty(_name) || m_Current.name == _name;
	}

	// Back to the sprite the object had before any clip played.
	public void SetDefaultSprite()
	{
		if (m_Sprite != null && m_DefaultAtlas != null) m_Sprite.SetSprite(m_DefaultAtlas, m_DefaultIndex);
	}
}
