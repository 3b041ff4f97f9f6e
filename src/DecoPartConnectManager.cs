/*
 * Keeps the decoration parts under this object re-checking their connections while one of them is
 * dragged. Update polls TouchController each frame. It calls AllDecoPartCheck only when dragging
 * stops or the dragged part's m_MapId changes. Each check passes the dragged part, or null, to
 * CheckConnect on every direct child.
 */
using UnityEngine;

/// <summary>
/// デコパーツと他の
/// </summary>
public class DecoPartConnectManager : MonoBehaviour
{
    /// <summary>
    /// 非同期かつ動的な木使った方が処理負担は下がるが、
    /// 複雑なコードになるのでやめた
    /// </summary>

    private int beforeMapId = -2;

    //動かしているパーツ探す
    private DecoPartConnect _GetMovingObject()
    {
        if (TouchController.sInstance == null ||
            TouchController.GetMovingModeFlag() == false)
        {
            return null;
        }
        GameObject golabel = TouchController.sInstance.GetMovingObject();
        if (golabel == null)
        {
            return null;
        }
        return golabel.GetComponent<DecoPartConnect>();
    }

    //フレーム毎に動いてるパーツ探して
    private void Update()
    {
        DecoPartConnect movingPart = _GetMovingObject();

        if (movingPart == null)
        {
            // Because the field starts at -2, the first idle frame runs one check. After that, -1
            // marks idle so later idle frames skip the check.
            if (beforeMapId != -1)
            {
                AllDecoPartCheck();
            }
            beforeMapId = -1;
            return;
        }

        int mapId = movingPart.objManager.m_MapId;
        if (mapId == beforeMapId)
        {
            return;
        }
        beforeMapId = mapId;
        AllDecoPartCheck();
    }

    public void AllDecoPartCheck()
    {
        DecoPartConnect movingPart = _GetMovingObject();

        foreach (Transform trn in transform)
        {
            DecoPartConnect part = trn.GetComponent<DecoPartConnect>();
            if (part == null)
            {
                continue;
            }
            part.CheckConnect(movingPart);
        }
    }
}
