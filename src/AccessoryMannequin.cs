/*
 * Drives one shop display figure. It shows a price tag in either coin or ruby, switches the tag
 * between in-stock, sold-out and hidden, and toggles the spotlight, particles and special-pose
 * icon. It also exposes the silhouette and normal character components to callers. Tag width and
 * currency icon offset come from two static tables keyed by the number of characters in the price.
 */
using UnityEngine;
using System.Collections.Generic;

public class AccessoryMannequin : MonoBehaviour {

	[SerializeField]
	private exSpriteBorder m_InStockButton;

    [SerializeField]
    private exSprite m_CoinIcon;
    [SerializeField]
	private TextMeshHelper m_CoinPrice;
	[SerializeField]
	private exSprite m_RubyIcon;
	[SerializeField]
	private TextMeshHelper m_RubyPrice;

	[SerializeField]
	private exSpriteBorder m_SoldOutButton;

    [SerializeField]
    private exSprite m_NewIcon;

    [SerializeField]
    private CharacterAccessoryManager m_SilhouetteCharacter;
    public CharacterAccessoryManager SilhouetteCharacter { get { return m_SilhouetteCharacter; } }
    [SerializeField]
    private ButtonManager m_SilhouetteCharacterButton;
    public ButtonManager SilhouetteCharacterButton { get { return m_SilhouetteCharacterButton; } }

    [SerializeField]
    private Character m_NormalCharacter;
    public Character NormalCharacter { get { return m_NormalCharacter; } }
    [SerializeField]
    private CharacterAccessoryManager m_NormalCharacterAccessoryManager;
    public CharacterAccessoryManager NormalCharacterAccessoryManager { get { return m_NormalCharacterAccessoryManager; } }
    [SerializeField]
    private CharacterAnimeManager m_NormalCharacterAnimeManager;
    public CharacterAnimeManager NormalCharacterAnimeManager { get { return m_NormalCharacterAnimeManager; } }
    [SerializeField]
    private ButtonManager m_NormalCharacterButton;
    public ButtonManager NormalCharacterButton { get { return m_NormalCharacterButton; } }

    [SerializeField]
    private exSprite m_SpotLight;
    [SerializeField]
    private GameObject m_Particle;
    [SerializeField]
    private GameObject m_SpecialPoseIcon;

	// デジツの字一字のサイズによって自動調整する
	private static readonly Dictionary<int, Vector3> m_PricePosition = new Dictionary<int, Vector3>() {
		{ 1, new Vector3(-15.0f, 0.0f, -1.0f) },
		{ 2, new Vector3(-30.0f, 0.0f, -1.0f) },
		{ 3, new Vector3(-50.0f, 0.0f, -1.0f) },
		{ 4, new Vector3(-60.0f, 0.0f, -1.0f) },
		{ 5, new Vector3(-70.0f, 0.0f, -1.0f) },
		{ 6, new Vector3(-85.0f, 0.0f, -1.0f) },
		{ 7, new Vector3(-100.0f, 0.0f, -1.0f) },
		{ 8, new Vector3(-100.0f, 0.0f, -1.0f) },
	};

	// デジツの字一字のサイズによって自動調整する
	private static readonly Dictionary<int, int> m_PriceTagWidth = new Dictionary<int, int> () {
		{ 1, 170 },
		{ 2, 170 },
		{ 3, 170 },
		{ 4, 200 },
		{ 5, 200 },
		{ 6, 220 },
		{ 7, 240 },
		{ 8, 240 },
	};

	/// <summary>
	/// The digit count is the length of the decimal string: 1500 gives 4, so the tag is 200 wide
	/// and the coin icon sits at (-60, 0, -1). A minus sign counts as a character, and 9 or more
	/// characters fall outside both tables, giving width 0 and an icon at (999, 999, 999).
	/// </summary>
	public void SetCoinPrice (int price) {
		int digit = price.ToString ().Length;
		m_CoinPrice.text = price.ToString ();
		// The other currency's text is reset to "0" and its hidden icon is moved to the same
		// offset, so switching currency later leaves no stale value or position.
		m_RubyPrice.text = "0";

        m_InStockButton.width = GetPriceTagWidth(digit);

        m_CoinIcon.gameObject.SetActive(true);
        m_CoinIcon.transform.localPosition = GetPriceIconPosition(digit);

        m_RubyIcon.gameObject.SetActive(false);
        m_RubyIcon.transform.localPosition = GetPriceIconPosition(digit);
    }

	/// <summary>
	/// Mirror of SetCoinPrice for rubies: a price of 50 has 2 digits, giving width 170 and the icon
	/// at (-30, 0, -1).
	/// </summary>
	public void SetRubyPrice (int price) {
		int digit = price.ToString ().Length;
		m_CoinPrice.text = "0";
		m_RubyPrice.text = price.ToString ();

        m_InStockButton.width = GetPriceTagWidth(digit);

        m_CoinIcon.gameObject.SetActive(false);
        m_CoinIcon.transform.localPosition = GetPriceIconPosition(digit);

        m_RubyIcon.gameObject.SetActive(true);
        m_RubyIcon.transform.localPosition = GetPriceIconPosition(digit);
    }

	public void ToInStock () {
		m_InStockButton.gameObject.SetActive (true);
		m_SoldOutButton.gameObject.SetActive (false);
	}

	public void ToSoldOut () {
		m_InStockButton.gameObject.SetActive (false);
		m_SoldOutButton.gameObject.SetActive (true);
	}

    /// <summary>
    /// Hides both tags, unlike ToInStock and ToSoldOut, which always leave exactly one of them
    /// shown.
    /// </summary>
    public void ToHide()
    {
        m_InStockButton.gameObject.SetActive(false);
        m_SoldOutButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// This is the only place the spotlight is turned on. DisableParticle turns off the particles
    /// but leaves the spotlight lit.
    /// </summary>
    public void EnableRecommend()
    {
        m_SpotLight.gameObject.SetActive(true);
        m_Particle.gameObject.SetActive(true);
    }

    public void EnableParticle()
    {
        m_Particle.gameObject.SetActive(true);
    }

    public void DisableParticle()
    {
        m_Particle.gameObject.SetActive(false);
    }

    public void EnableSpecialPose()
    {
        m_SpecialPoseIcon.gameObject.SetActive(true);
    }

    public void DisableSpecialPose()
    {
        m_SpecialPoseIcon.gameObject.SetActive(false);
    }

    public void SyncAccessoryAnime()
    {
        m_NormalCharacterAnimeManager.SyncAccessoryAnime(true);
    }

    // デジツの字一字のサイズによって自動調整する
    private Vector3 GetPriceIconPosition(int digit)
    {
        // A digit count missing from the table yields (999, 999, 999), which puts the icon far
        // outside the tag.
        if (m_PricePosition.ContainsKey(digit))
        {
            return m_PricePosition[digit];
        }
        return new Vector3(999, 999, 999);
    }

    // デジツの字一字のサイズによって自動調整する
	private int GetPriceTagWidth (int digit) {
		// A digit count missing from the table yields a width of 0.
		if (m_PriceTagWidth.ContainsKey (digit)) {
			return m_PriceTagWidth[digit];
		}
		return 0;
	}
}
