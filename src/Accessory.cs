/*
 * Places an accessory on an animated character, frame by frame. Awake caches the sprites of every
 * draw object along with their default position, scale and offset. SetFrame then looks up this
 * frame's placement in baseTransform, moves, rotates and scales this object, and calls _SetSprite.
 * _SetSprite shows one draw object and resets its sprites from the cached defaults, mirrored when
 * needed. beforeFrameInfo and beforeTurn let repeated calls for the same frame skip the work.
 */
using UnityEngine;
using System.Linq;

public class Accessory : MonoBehaviour
{
    public AccessoryPart part = AccessoryPart.NONE;

    public AccessoryTransform baseTransform;

    public WearAccessoryInfo wearAccessoryInfo;		// 愛玩動物が装備しているアクセサリ情報
    public GameObject[] drawObjectTable;

    public bool asymmetry;     // アクセサリーの左右対象であるかのフラグ

    public enum SpecificPartType
    {
        None = 0,
        LeftHand,
        RightHand
    }

    public SpecificPartType specificPartType;

    private Transform selfTransfom;
    private AccessoryTransform.FrameInfo beforeFrameInfo;

    private bool beforeTurn;

    /// <summary>
    /// Parallel jagged arrays indexed by draw object, then by sprite; entries stay null where
    /// drawObjectTable holds null.
    /// </summary>
    private exSprite[][] spriteTable;
    private Vector3[][] defaultLocalPosition;
    private Vector2[][] defaultScale;
    private Vector2[][] defaultOffset;

    /// <summary>
    /// Defaults are captured once so mirroring always starts from the unflipped values; negating
    /// the live values instead would flip them back on every other turned frame.
    /// </summary>
    void _CreateSpriteInfoTable()
    {
        spriteTable = new exSprite[drawObjectTable.Length][];
        defaultLocalPosition = new Vector3[drawObjectTable.Length][];
        defaultScale = new Vector2[drawObjectTable.Length][];
        defaultOffset = new Vector2[drawObjectTable.Length][];

        for (int i = 0; i < drawObjectTable.Length; i++)
        {
            GameObject drawObject = drawObjectTable[i];
            if (drawObject == null)
            {
                continue;
            }

            exSprite[] exSpriteTable = drawObject.GetComponentsInChildren<exSprite>();
            spriteTable[i] = exSpriteTable;

            defaultLocalPosition[i] = exSpriteTable.Select(sprite => { return sprite.transform.localPosition; }).ToArray();
            defaultScale[i] = exSpriteTable.Select(sprite => { return sprite.scale; }).ToArray();
            defaultOffset[i] = exSpriteTable.Select(sprite => { return sprite.offset; }).ToArray();
        }
    }

    void Awake()
    {
        selfTransfom = transform;
        beforeFrameInfo = null;

        _CreateSpriteInfoTable();
    }


    private void _SetSprite(int index, int zIndex, Vector2 shear, bool turn)
    {
        if (spriteTable == null || spriteTable.Length <= 0)
        {
            return;
        }

        // GetLength(0) equals drawObjectTable.Length. An out-of-range index, including the -1 that
        // SetFrame passes on failure, hides every draw object.
        if (index < 0 || spriteTable.GetLength(0) <= index)
        {
            foreach (GameObject drawObject in drawObjectTable)
            {
                if (drawObject == null)
                {
                    continue;
                }
                drawObject.SetActive(false);
            }
            return;
        }

        Vector3 localPosition = transform.localPosition;
        // The z coordinate comes from CharacterLayer by zIndex and replaces the z that SetFrame
        // wrote from frameInfo.offset.
        localPosition.z = CharacterLayer.TryGetAccessoryZValue(zIndex);
        transform.localPosition = localPosition;

        for (int i = 0; i < drawObjectTable.Length; i++)
        {
            GameObject drawObject = drawObjectTable[i];
            if (drawObject == null)
            {
                continue;
            }

            if (i != index)
            {
                drawObject.SetActive(false);
            }
            else
            {
                drawObject.SetActive(true);

                exSprite[] exSpriteTable = spriteTable[i];
                Vector2[] defaultOffsetTable = defaultOffset[i];
                Vector2[] defaultScaleTable = defaultScale[i];
                Vector3[] defaultLocalPositionTable = defaultLocalPosition[i];

                for (int j = 0; j < exSpriteTable.Length; j++)
                {
                    exSprite targetSprite = exSpriteTable[j];
                    Vector2 scale = defaultScaleTable[j];
                    Vector2 offset = defaultOffsetTable[j];
                    Vector3 localPosition2 = defaultLocalPositionTable[j];

                    // Mirroring negates x only. For example, a default scale of (1, 1) and offset
                    // of (3, 0) become (-1, 1) and (-3, 0).
                    if (turn)
                    {
                        Vector2 turnVec = new Vector2(-1.0f, 1.0f);

                        scale = Vector2.Scale(turnVec, scale);
                        offset = Vector2.Scale(turnVec, offset);
                        localPosition2 = Vector3.Scale(localPosition2, new Vector3(-1.0f, 1.0f, 1.0f));
                    }

                    targetSprite.transform.localPosition = localPosition2;
                    targetSprite.offset = offset;
                    targetSprite.scale = scale;
                    // Shear is applied as given; SetFrame has already negated it when the frame is
                    // turned.
                    targetSprite.shear = shear;

                }
            }
        }
    }

    private AccessoryTransform.FrameInfo _GetFrameInfo(AccessoryTransform.FrameKey key)
    {
        return baseTransform.TryGetFrameInfo(key);
    }

    public void SetFrame(AccessoryTransform.FrameKey key, bool force = false)
    {
        if (baseTransform == null)
        {
            _SetSprite(-1, 0, Vector2.zero, false);
            return;
        }

        // The lookup is non-strict, matching atlas and sprite name but ignoring key.turn, so
        // facing is resolved below by comparing with frameInfo.targetTurned.
        AccessoryTransform.FrameInfo frameInfo = _GetFrameInfo(key);
        if (frameInfo == null)
        {
            _SetSprite(-1, 0, Vector2.zero, false);
            // Clearing the cache makes sure the next valid frame is applied in full.
            beforeFrameInfo = null;
            beforeTurn = false;
            Debug.LogError("frameInfo baseTransform = " + baseTransform.name + " key.atlas = "+ key.atlas+" key.spriteName = "+ key.spriteName + " key.turn "+ key.turn);
            return;
        }

        bool turnFlag = key.turn;

        Vector3 offset = frameInfo.offset;

        Vector2 shear = frameInfo.shear;

        float rotate = frameInfo.rotate;

        // 座標のめんどくさい補正。
        bool targetTurned = (frameInfo.targetTurned != turnFlag);

        // targetTurned is true when the requested facing differs from the facing the frame was
        // authored with. For example, a frame stored with false and a key with turn true mirrors
        // the offset x and negates shear and rotation.
        if (targetTurned)
        {
            shear = -shear;
            offset = Vector3.Scale(new Vector3(-1.0f, 1.0f, 1.0f) ,frameInfo.offset);
            rotate = -rotate;

        }

        // The skip uses reference equality on FrameInfo together with the same turn flag, so only
        // an identical repeat returns early.
        if (!force)
        {
            if (beforeFrameInfo == frameInfo && (this.beforeTurn == turnFlag))
            {
                // 同じだったので処理不要。
                return;
            }
        }

        selfTransfom.localPosition = offset;
        selfTransfom.localRotation = Quaternion.Euler(0, 0, rotate);
        selfTransfom.localScale = frameInfo.scale;

        // Past the early return the transform is always updated, but the draw objects are rebuilt
        // only on force, a first frame, a new spriteIndex or a changed turn.
        if (force || beforeFrameInfo == null || beforeFrameInfo.spriteIndex != frameInfo.spriteIndex || this.beforeTurn != turnFlag)
        {
            _SetSprite(frameInfo.spriteIndex, frameInfo.zValueIndex, shear, targetTurned);
        }



        beforeFrameInfo = frameInfo;
        beforeTurn = turnFlag;
    }


}
