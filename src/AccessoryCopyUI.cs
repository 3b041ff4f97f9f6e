/*
 * Drives a panel that copies the accessory set of a parent accessory dialog onto characters.
 * OpenUI must run first: it stores the parent dialog that GetAccessoryList and the close button
 * rely on, retains the textures of the serialized materials and shows the panel. CloseUI hides the
 * panel again and releases those same materials, so each open is matched by one release.
 */
using UnityEngine;
using System.Collections.Generic;


public class AccessoryCopyUI : MonoBehaviour
{
    private static AccessoryCopyUI _sInstance;
    /// <summary>
    /// Resolved lazily by searching the scene for an object named UI and its child UIAccessoryCopy,
    /// then cached in _sInstance.
    /// </summary>
    public static AccessoryCopyUI sInstance
    {
        get
        {
            if (_sInstance == null)
            {
                _sInstance = GameObject.Find("UI").transform.Find("UIAccessoryCopy").GetComponent<AccessoryCopyUI>();
            }
            return _sInstance;
        }
    }

    [SerializeField] private UnityEngine.Material[] m_UsedMaterial;

    private bool m_IsModeActive;
    private AccessoryDialogBase m_ParentDialog;

    #region Setter/Getter
    public bool IsModeActive
    {
        get
        {
            return m_IsModeActive;
        }
    }
    #endregion

    #region Methods
    public void OpenUI(AccessoryDialogBase accessoryDialog)
    {
        m_ParentDialog = accessoryDialog;
        LoadTexture();
        SetUpUI();
        m_IsModeActive = true;

        gameObject.SetActive(true);
    }

    public void CloseUI()
    {
        // Guarding on activeSelf keeps a second close from releasing the materials again without a
        // matching retain.
        if (gameObject.activeSelf)
        {
            m_IsModeActive = false;
            UnloadTexture();
            gameObject.SetActive(false);
        }
    }

    public void ButtonReleased(ButtonManager iButton)
    {
        // Dispatches on the GameObject name of the released button; any other name does nothing.
        switch (iButton.name)
        {
            case "CloseButton":
                {
                    m_ParentDialog.OnFinishCopy();
                }
                break;

            case "AllCopyButton":
                {
                    List<Accessory> accessoryList = GetAccessoryList();
                    foreach (CharacterAccessoryManager cam in CatController.GetCharacterAccessory(true))
                    {
                        // Clearing first makes the copy replace each character's accessories
                        // instead of adding to them.
                        cam.UnSetAccessoryAll();
                        cam.SetAccessories(accessoryList, true);
                    }
                }
                break;
        }
    }

    public void SetUpUI()
    {
       
    }

    public List<Accessory> GetAccessoryList()
    {
        return m_ParentDialog.GetAccessoriesList();
    }


    private void LoadTexture()
    {
        foreach (UnityEngine.Material iMaterial in m_UsedMaterial)
        {
            TextureManager.Retain(iMaterial);
        }
    }

    private void UnloadTexture()
    {
        foreach (UnityEngine.Material iMaterial in m_UsedMaterial)
        {
            TextureManager.Release(iMaterial);
        }
    }
    #endregion
}
