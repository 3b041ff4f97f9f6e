/*
 * Runs a character's visit to the accessory shop as a coroutine. The character is placed at the
 * shop's work point and the door is closed. The routine then waits until the name plate and every
 * dialog are gone, opens the door, and runs to the threshold and then the entry point. Finally it
 * closes the door and plays a special motion from a worn accessory, chosen at random, or the Glad
 * animation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// 動物の状態
public class CharacterState_AccessoryShop : CharacterStateBase
{
    private AmuseBuildingManager m_Amuse;
    private Transform m_AmuseTransform;
    private ObjectManager m_ObjManager;

    private Vector3 m_EntryPoint;
    private Vector3 m_ThreshouldPoint;
    private Vector3 m_WorkPoint;

    private Vector3 facilityOffset = Vector3.zero;

    public CharacterState_AccessoryShop(Character chara, CharacterAnimeManager anime)
        : base(chara, anime, CharacterState.AccessoryShop, CharacterStateType.Work)
    {
    }

    private Vector3 _GetFacilityPosition()
    {
        return m_AmuseTransform.localPosition + facilityOffset;
    }

    /// <summary>
    /// The work point's local offset is scaled by the building's scale before facilityOffset is
    /// added.
    /// </summary>
    private Vector3 _GetWorkPosition()
    {
        Vector3 localPosition = m_AmuseTransform.localPosition;
        return localPosition + Vector3.Scale(m_AmuseTransform.localScale, m_Amuse.m_WorkPoint.localPosition) + facilityOffset;
    }

    public override IEnumerator Routine(object param, bool resumed)
    {
        // param must be a GameObject carrying AmuseBuildingManager and ObjectManager; the cast
        // throws for any other type.
        GameObject obj = (GameObject)param;
        m_Amuse = obj.GetComponent<AmuseBuildingManager>();
        m_AmuseTransform = m_Amuse.transform;
        m_ObjManager = obj.GetComponent<ObjectManager>();

        Vector3 basePosition = m_Amuse.transform.localPosition;
        // These points add the marker offsets to the building position without applying its scale.
        m_EntryPoint = basePosition + m_Amuse.m_EntryPoint.localPosition;
        m_ThreshouldPoint = basePosition + m_Amuse.m_ThreshouldPoint.localPosition;
        m_WorkPoint = basePosition + m_Amuse.m_WorkPoint.localPosition;

        SetPosition(m_WorkPoint);

        yield return null;

        m_Amuse.CloseDoor();

        PlayLoop(CharaAnime.Wait);
        // The character idles until the name plate is hidden, and only then waits for the shop
        // dialog.
        while (UIController.sInstance.NamePlate.gameObject.activeSelf)
            yield return null;

        DialogBase dialogAccessoryShop = UIController.GetDialog<AccessoryShopDialog>("DialogAccessoryShop");
        // Waits until the shop dialog is closed and no other dialog is showing.
        while (Singleton<DialogManager>.I.HasOpenedDialog(dialogAccessoryShop) || Singleton<DialogManager>.I.IsShowingDialog())
        {
            yield return null;
        }

        m_Amuse.OpenDoor();

        // Each move is followed by a one-frame yield, going first to the threshold and then to the
        // entry point.
        GotoRunningLinerNoNormalize(m_ThreshouldPoint, false, 1.0f);
        yield return null;

        GotoRunningLinerNoNormalize(m_EntryPoint, false, 1.0f);
        yield return null;

        m_Amuse.CloseDoor();

        if (character.m_AccessoryManager.HasSpecialMotion())
        {
            //特殊モーションをランダムに選出する
            List<WearAccessoryInfo> specialMotions = character.m_AccessoryManager.GetSpecialMotions();
            // The int overload of Random.Range excludes the upper bound, so any index from 0 to
            // Count - 1 can be picked.
            WearAccessoryInfo targetMotion = specialMotions[UnityEngine.Random.Range(0, specialMotions.Count)];

            if (targetMotion.SpecialMotion == CharaAnime.CatPlay)
            {
                PlaySleep(targetMotion.SpecialMotion, UnityEngine.Random.Range(2, 3));
            }
            else
            {
                if (targetMotion.SpecialMotion == CharaAnime.RainCoat)
                {
                    // The raincoat tool takes the accessory's color before the motion plays.
                    animeManager.SetToolColor(CharaAnime.RainCoat, "RAINCOAT0", targetMotion.SpecialMotionColor);
                }

                PlayAnimeAsync(targetMotion.SpecialMotion, false);
            }
            yield return null;
        }
        else
        {
            PlayAnimeAsync(CharaAnime.Glad, false);
            yield return null;
        }
    }

    private bool _IsTurned()
    {
        return m_ObjManager.TurnFlag;
    }

    /// <summary>
    /// Mirrors x when the object faces the other way.
    /// </summary>
    private Vector3 RevisionTurn(Vector3 p)
    {
        if (_IsTurned())
        {
            p.x = -p.x;
        }
        return p;
    }
}
