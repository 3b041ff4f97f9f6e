/*
 * Loads and unloads material textures on demand, with reference counting. A scene instance copies
 * its inspector list of material-to-path pairs into a static dictionary in Awake, then destroys
 * its own GameObject. After that, the static Retain and Release calls work from that dictionary.
 * Retain loads the texture from Resources on the first reference, and Release clears and unloads
 * it when the count reaches zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class TextureManager : MonoBehaviour {

	//マテリアルが参照しているテクスチャの情報のクラス。
	//シリアライズに対応するためにあえて分けています。
	[System.Serializable]
	public class MappingInfo_
	{
		public Material material;
		public string texturePath; //例　"texture/sprite/cat"

	}


	//非シリアライズ情報
	public class MappingInfo 
	{
		public Material material;
		public string texturePath; //例　"texture/sprite/cat"

		/// <summary>
		/// Number of outstanding Retain calls. A failed load leaves it at 0, so the next Retain
		/// tries to load again.
		/// </summary>
		public int refcnt = 0;  //0はロードしていない状態。
	}

	[SerializeField]
	MappingInfo_[] mappingInfo;

	/// <summary>
	/// Static, so entries outlive the object that filled them. Materials that were never registered
	/// are ignored by Retain and Release.
	/// </summary>
	static private Dictionary<Material, MappingInfo> material2info = new Dictionary<Material, MappingInfo>();

	static public void Retains(Material[] materials)
	{
		foreach( Material material in materials )
			Retain( material );
	}
	
	static public void Retain(Material material  )
	{

		if( material == null )
			return ;
		
		MappingInfo info;
		if( material2info.TryGetValue( material, out info ) == false )
			return;

		if( info.refcnt <= 0 )
		{
			Texture2D tex = Resources.Load<Texture2D>( info.texturePath );
			if( tex != null )
			{				
				info.material.mainTexture = tex;
				info.refcnt = 1;
			}else
			{
				Debug.Log( "テクスチャがありません " + info.texturePath );
			}
		}else
		{
			info.refcnt++;
		}
	}

	static public void Releases(Material[] materials  )
	{
		foreach( Material material in materials )
			Release( material );
	}

	static public void Release(Material material )
	{

		if( material == null )
			return ;

		MappingInfo info;
		if( material2info.TryGetValue( material, out info ) == false )
			return;
		
		// Pre-decrement. With refcnt 2, the first Release leaves 1 and returns, and the second
		// reaches 0 and unloads. A Release with no matching Retain drops the count to −1 and only
		// logs, and a later Retain reloads and resets the count to 1.
		if( --info.refcnt > 0 )
			return ;
		
		if( info.refcnt < 0 )
		{
			Debug.LogError("テクスチャ " + info.texturePath + " のReleaseがRetainより多いです" );
			return ;
		}

		
		Texture tex = info.material.mainTexture;
		info.material.mainTexture = null;
		Resources.UnloadAsset(tex);

	}

	void Awake () {

		//辞書のセットアップ
		foreach( MappingInfo_ info_ in mappingInfo )
		{
			MappingInfo info = new MappingInfo();
			info.material = info_.material;
			info.texturePath = info_.texturePath;

			// The first registration of a material wins, and later duplicates are skipped.
			if( !material2info.ContainsKey( info.material ) )
				material2info.Add( info.material, info );
		
		}


		Destroy( this.gameObject );

	}
}
