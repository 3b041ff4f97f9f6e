/*
 * On Awake, registers its RequestLoad and SetPriority in ResourceManagerHandler. Both forward to
 * ResourceManager after rejecting any priority above PRIORITY.MAX.
 */
using UnityEngine;
using DynamicAtlas;


public class ResourceManagerSetter : MonoBehaviour {
	
	/// <summary>
	/// アセットバンドルを読み込むためにResourceManagerのRequestLoadを呼び出すメソッド
	/// </summary>
	/// <param name="path"> パス </param>
	/// <param name="version"> バージョン </param>
	/// <param name="priority"> 優先度 </param>
	/// <param name="oncomplete"> 読み込み完了時のコールバック </param>
	/// <param name="onfailed">　読み込み失敗時のコールバック </param>
	/// <returns> 成功したかどうか </returns>
	public bool RequestLoad(string path, int version, ResourceLoader.PRIORITY priority, System.Action<ResourceHolder> oncomplete, System.Action<bool> onfailed)
	{
		// These wrappers let callers pass null callbacks, while ResourceManager always receives
		// non-null actions.
		System.Action<ResourceHolder> oncompleteAction = new System.Action<ResourceHolder>( ( holder ) =>
		{
			if ( oncomplete != null )
			{
				oncomplete( holder );
			}
		} );
		System.Action<bool> onfailedAction = new System.Action<bool>( ( b ) =>
		{
			if ( onfailed != null )
			{
				onfailed( b );
			}
		} );

		// An out-of-range priority returns false without calling ResourceManager, and neither
		// callback runs.
		if ( priority > ResourceLoader.PRIORITY.MAX )
		{
			return false;
		}

		bool result = ResourceManager.GetInstance().RequestLoad( path, oncompleteAction, onfailedAction, version, priority );
		return result;
	}

	public bool SetPriority( string key, ResourceLoader.PRIORITY priority )
	{
		if ( priority > ResourceLoader.PRIORITY.MAX )
		{
			Debug.LogError( "Invalid priority. " + key );
			return false;
		}

		bool result = ResourceManager.GetInstance().SetPriority( key, priority );
		
		
		return result;
	}


	private void Awake()
	{
		ResourceManagerHandler.GetInstance().m_RequestLoad = RequestLoad;
		ResourceManagerHandler.GetInstance().m_SetPriority = SetPriority;
	}
}
