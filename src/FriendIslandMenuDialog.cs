/*
 * Shows one friend's island with its name, like count and icon, and offers visit and remove
 * actions. Callers pass the model and two callbacks through the static SetUp before opening, so
 * these values are shared by every instance. StartOpen builds the icon from them, and Update keeps
 * the labels current. Remove asks for confirmation, blocks all buttons during the FriendRemove
 * request, then runs the remove callback and closes. FinishClose destroys the icon and drops the
 * model and the visit callback.
 */
using UnityEngine;
using System.Collections;
using System;

public class FriendIslandMenuDialog : DialogBase
{
	static FriendListInfoModel m_Model;
	static Action m_OnPushedVisit;
	static Action m_OnPushedRemove;
	
	[SerializeField] FriendIslandIcon m_FriendIslandIcon_Prefab;
	[SerializeField] Transform m_IslandIconLocater;
	[SerializeField] TextMeshHelper m_IslandNameTextHelper;
	[SerializeField] TextMeshHelper m_LikeTextHelper;
	
	FriendIslandIcon m_FriendIslandIcon;
	bool m_IsBlockingButton;
	
	/// <summary>
	/// -1 makes the first count read, such as 0, differ, so the like text is written once; after
	/// that it is reformatted only when the count changes.
	/// </summary>
	int m_CachedLikeCount = -1;
	

    protected virtual void Update()
    {
        base.Update();

		if( m_Model == null || m_Model.friendDetail == null ) {
			m_IslandNameTextHelper.text = string.Empty;
		} else {
			m_IslandNameTextHelper.text = m_Model.friendDetail.name;
		}
    
		if( m_Model != null && m_Model.friendDetail != null ) {
			int likeCount = m_Model.friendDetail.likeCount;
			if (m_CachedLikeCount != likeCount) {
				m_CachedLikeCount = likeCount;
				m_LikeTextHelper.text = string.Format(GameString.GetString("FRIEND_ISLAND_POINT_TEXT", false, true), likeCount.ToString());
			}
		}

    }

	/// <summary>
	/// Must be called before the dialog opens, since StartOpen reads m_Model; without a model no
	/// icon is built.
	/// </summary>
	public static void SetUp(FriendListInfoModel model, Action onPushedVisit, Action onPushedRemove)
	{
		m_Model = model;
		m_OnPushedVisit = onPushedVisit;
		m_OnPushedRemove = onPushedRemove;
	}

    protected override void StartOpen() {
		m_IsBlockingButton = false;
		
		if( m_Model != null ) {
			SetUpMyIslandIcon();
		}		
    }
    
    protected override void Open() {
    }
    
    protected override void FinishOpen() {
    }
    
    protected override void Opened() {
        CheckTouch();
    }
    
    protected override void StartClose() {
    }
    
    protected override void Close() {
    }
    
    protected override void FinishClose() {
        gameObject.SetActive( false );
		// The icon is instantiated on each open, so it is destroyed here to avoid stacking copies
		// on reopen.
		if( m_FriendIslandIcon != null ) {
			Destroy( m_FriendIslandIcon.gameObject );
		}
		
		m_Model = null;
		m_OnPushedVisit = null;
    }

    public override void ButtonReleased(ButtonManager iButton) {
		if( m_IsBlockingButton == false ) {
            switch (iButton.name) {
                case "CloseButton" :
                    UIController.CloseDialog( name, null );
                    break;
				
				case "VisitButton":
					if( m_OnPushedVisit != null ) {
						m_OnPushedVisit.Invoke();
					}
				
                    UIController.CloseDialog( name, null );
                    break;

				case "RemoveButton":
					UIController.OpenYesBackDialog(GameString.GetString("FRIEND_REMOVE_ASK"),GameString.GetString("FRIEND_REMOVE"),GameString.GetString("BACK"), () =>
					{
						// Set only after Yes and cleared again only on failure, so after a
						// successful removal the buttons stay blocked until the dialog closes.
						m_IsBlockingButton = true;
						
						WebRequest.sInstance.FriendRemove(m_Model.friendDetail.userId, removeMode => {
							if( m_OnPushedRemove != null ) {
								m_OnPushedRemove.Invoke();
							}
						
							// Closes after a 0.05 second wait through the coroutine instead of at
							// once.
							StartCoroutine(CloseDialog());
						
						} , () => {
							m_IsBlockingButton = false;
						});
					
					}, () =>
					{
						return;
					});
					
					break;
            }
		}
    }

	Action OnPushNo() {
		return null;
	}
	
	IEnumerator CloseDialog() {
		yield return new WaitForSeconds(0.05f);
        UIController.CloseDialog( name, null );
	}
		
	void SetUpMyIslandIcon() {
		m_FriendIslandIcon = Instantiate(m_FriendIslandIcon_Prefab) as FriendIslandIcon;
        m_FriendIslandIcon.transform.parent = m_IslandIconLocater;
        m_FriendIslandIcon.transform.localPosition = Vector3.zero;
        m_FriendIslandIcon.transform.localScale = Vector3.one;
		m_FriendIslandIcon.SetupIconOnly(m_Model, false);
		m_FriendIslandIcon.gameObject.SetActive(true);
	}

	public override bool IsMoneyEnable() { return false; }
}
