/*
 * Handles the cat food item: Tap requests its reward from the server and opens a dialog, and
 * Remove clears its map entry and destroys it.
 */
using UnityEngine;
using System;

/// <summary>
/// ネコ缶
/// </summary>
public class CatFood : MonoBehaviour {
    public static CatFood sInstance;

    bool isTouched = false;

    void Awake() {
        sInstance = this;
    }

    /// <summary>
    /// タップしたとき
    /// </summary>
    public void Tap()
    {
        // isTouched is cleared only in the failure callback, so after a success further taps do
        // nothing; all touch input is blocked while the request is pending.
        if (isTouched == false) {
            isTouched = true;

            // タッチを止める
            TouchController.m_TouchableFlag = false;
            WebRequest.sInstance.GetCatfoodItem((CatfoodGetItemModel result)=>{

                UIController.OpenNekocanDialog(result);

                // タッチを有効にする
                TouchController.m_TouchableFlag = true;

            }, ()=>{
                
                isTouched = false;
                // タッチ復活させる
                TouchController.m_TouchableFlag = true;
            }); 
        }
    }

    /// <summary>
    /// 削除
    /// </summary>
    public void Remove()
    {
        ObjectManager objectManager  = this.gameObject.GetComponent<ObjectManager>();
        MapController.SetObjectType(objectManager.m_MapId, 1, -1, objectManager, string.Empty, ItemList.NONE, false );
        UnityEngine.Object.Destroy(this.gameObject);
    }

}
