/*
 * Keeps the friend-invite dialog's state: an invited flag, the server's invite info model, an
 * invite code and a friend's user id. Callers store values through the setters and read them back.
 * The remaining invite count and the already-invited check are computed from the stored model.
 */
using LitJson;
using System;

using UnityEngine;

public class InviteDialogManager : MonoBehaviour
{
    private bool m_IsInvitedFlag;
    private FriendInviteInfoModel m_FriendInviteInfoModel;
    private string m_InviteCode;
    /// <summary>
    /// Stays -1 until SetFriendUserid is called.
    /// </summary>
    private int m_FriendUserId = -1;

    public void setIsInvitedFlag(bool flag)
    {
        m_IsInvitedFlag = flag;
    }

    public bool getIsInvitedFlag()
    {
        return m_IsInvitedFlag;
    }

    public void setFriendInviteInfoModel(FriendInviteInfoModel model)
    {
        this.m_FriendInviteInfoModel = model;
    }

    public FriendInviteInfoModel getFriendInviteInfoModel()
    {
        return m_FriendInviteInfoModel;
    }

    /// <summary>
    /// Remaining invites are the maximum minus those used; for example, 5 - 2 = 3. The model must
    /// already be set.
    /// </summary>
    public int getRestInviteCount()
    {
        return this.m_FriendInviteInfoModel.maxInviteCount - this.m_FriendInviteInfoModel.inviteCount;
    }

    public String getInviteCode()
    {
        return this.m_InviteCode;
    }

    public void setInviteCode(String str)
    {
        this.m_InviteCode = str;
    }

    public bool IsAlreadyInputSerialCode()
    {
        // Also requires the model to be set; GetExistUserIsland is the only reader here that
        // tolerates a null model.
        return this.m_FriendInviteInfoModel.alreadyInvite;
    }

    public void SetFriendUserid(int id)
    {
        this.m_FriendUserId = id;
        Debug.Log("FriendId:" + id);
    }

    public bool GetExistUserIsland()
    {
        // A missing model reads as the island not existing.
        return this.m_FriendInviteInfoModel == null ? false : this.m_FriendInviteInfoModel.existUserIsland;
    }

    public int GetFriendUserId()
    {
        return this.m_FriendUserId;
    }
}
