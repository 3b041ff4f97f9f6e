/*
 * Each frame, once the ObjectManager on the same GameObject reports the object as fixed, this asks
 * MapController for a DIRECTION built from the object's map id and type. It then shows or hides
 * four fence pieces and five soil pieces to match that result. While the object is not fixed, it
 * shows a fixed default look: all fences, plus the SoilRU and SoilLU pieces only. AllEnable and
 * AllDisable switch only the four fences, so callers set the soil pieces themselves afterwards.
 * The last applied direction is stored in m_CachedDirection.
 */
using UnityEngine;

public class FlowerBedConnectFence2 : MonoBehaviour {
	/// <summary>
	/// The four fence pieces. Every case except default dereferences them without a null check, so
	/// all four must be assigned in the inspector.
	/// </summary>
	[SerializeField]private Transform m_RU; 
	[SerializeField]private Transform m_LU; 
	[SerializeField]private Transform m_RD; 
	[SerializeField]private Transform m_LD; 
    /// <summary>
    /// The five soil pieces. m_SoilCenter is turned on only in the DOWN_ALL, NON_LEFT_UP,
    /// NON_RIGH_UP and ALL cases, and even then only when MapController.IsSameObjectTypeUnder
    /// returns true.
    /// </summary>
    [SerializeField]private Transform m_SoilRD;
    [SerializeField]private Transform m_SoilLD;
    [SerializeField]private Transform m_SoilCenter;
    [SerializeField]private Transform m_SoilRU;
    [SerializeField]private Transform m_SoilLU;
    /// <summary>
    /// Fetched once in Awake. Update reads IsFixed, m_MapId and m_ObjectType from it every frame,
    /// so an ObjectManager must sit on the same GameObject or Update throws.
    /// </summary>
    private ObjectManager m_ObjectManager;
    /// <summary>
    /// Set at the end of every Update: to the switch result when fixed, or to NONE when not fixed.
    /// </summary>
    private DIRECTION m_CachedDirection; 
    /// <summary>
    /// Unity runs Awake before the first Update, so m_ObjectManager is already set when Update
    /// first reads it.
    /// </summary>
    void Awake() {
        m_ObjectManager = GetComponent<ObjectManager>();  
    } 
    /// <summary>
    /// Nothing is compared against m_CachedDirection, so every frame the full set of SetActive
    /// calls is issued again for the current direction.
    /// </summary>
    void Update() {
        if (m_ObjectManager.IsFixed()) {
            // The returned DIRECTION picks one of the cases below. Each case decides the active
            // state of every fence and soil piece it touches, so the result does not depend on the
            // previous frame except in default.
            DIRECTION directionResult = MapController.GetSameMapIdForDecoparts(m_ObjectManager.m_MapId, m_ObjectManager.m_ObjectType);
            switch (directionResult) {
                // Same look as the unfixed branch: all fences on, only the two soil pieces SoilRU
                // and SoilLU on.
                case DIRECTION.NONE:
                    AllEnable();
                    m_SoilLD.gameObject.SetActive(false);
                    m_SoilRD.gameObject.SetActive(false);
                    m_SoilRU.gameObject.SetActive(true);
                    m_SoilLU.gameObject.SetActive(true);
                    m_SoilCenter.gameObject.SetActive(false);
                    break;
                // In the four single-direction cases, the fence named in the case is hidden and
                // the soil piece with the same suffix is shown. For example, LEFT_UP hides m_LU
                // and shows only m_SoilLU.
                case DIRECTION.LEFT_UP:
                    m_LU.gameObject.SetActive(false);
                    m_LD.gameObject.SetActive(true);
                    m_RU.gameObject.SetActive(true);
                    m_RD.gameObject.SetActive(true);
                    m_SoilRU.gameObject.SetActive(false);
                    m_SoilLU.gameObject.SetActive(true);
                    m_SoilLD.gameObject.SetActive(false);
                    m_SoilRD.gameObject.SetActive(false);
                    m_SoilCenter.gameObject.SetActive(false);
                    break;
                case DIRECTION.LEFT_DOWN:
                    m_LU.gameObject.SetActive(true);
                    m_LD.gameObject.SetActive(false);
                    m_RU.gameObject.SetActive(true);
                    m_RD.gameObject.SetActive(true);
                    m_SoilRU.gameObject.SetActive(false);
                    m_SoilLU.gameObject.SetActive(false);
                    m_SoilLD.gameObject.SetActive(true);
                    m_SoilRD.gameObject.SetActive(false);
                    m_SoilCenter.gameObject.SetActive(false);
                    break;
                case DIRECTION.RIGHT_UP:
                    m_LU.gameObject.SetActive(true);
                    m_LD.gameObject.SetActive(true);
                    m_RU.gameObject.SetActive(false);
                    m_RD.gameObject.SetActive(true);
                    m_SoilRU.gameObject.SetActive(true);
                    m_SoilLU.gameObject.SetActive(false);
                    m_SoilLD.gameObject.SetActive(false);
                    m_SoilRD.gameObject.SetActive(false);
                    m_SoilCenter.gameObject.SetActive(false);
                    break;
                case DIRECTION.RIGHT_DOWN:
                    m_LU.gameObject.SetActive(true);
                    m_LD.gameObject.SetActive(true);
                    m_RU.gameObject.SetActive(true);
                    m_RD.gameObject.SetActive(false);
                    m_SoilRU.gameObject.SetActive(false);
                    m_SoilLU.gameObject.SetActive(false);
                    m_SoilLD.gameObject.SetActive(false);
                    m_SoilRD.gameObject.SetActive(true); 
                    m_SoilCenter.gameObject.SetActive(false);
                    break;
                // From here, each case hides two fences. Which soil pieces appear differs from
                // case to case and does not always share the hidden fences' suffixes; for example,
                // RIGHT_ALL hides m_RU and m_RD but shows m_SoilLU and m_SoilRD. Check each case
                // before editing it.
                case DIRECTION.LEFT_ALL: 
                    m_LU.gameObject.SetActive(false);
                    m_LD.gameObject.SetActive(false);
                    m_RU.gameObject.SetActive(true);
                    m_RD.gameObject.SetActive(true);
                    m_SoilRU.gameObject.SetActive(false);
                    m_SoilLU.gameObject.SetActive(true);
                    m_SoilLD.gameObject.SetActive(true);
                    m_SoilRD.gameObject.SetActive(false);
                    m_SoilCenter.gameObject.SetActive(false);
                    break;
                case DIRECTION.UP_ALL: 
                    m_LU.gameObject.SetActive(false);
                    m_LD.gameObject.SetActive(true);
                    m_RU.gameObject.SetActive(false);
                    m_RD.gameObject.SetActive(true);
                    m_SoilRU.gameObject.SetActive(true);
                    m_SoilLU.gameObject.SetActive(true);
                    m_SoilLD.gameObject.SetActive(false);
                    m_SoilRD.gameObject.SetActive(false);
                    m_SoilCenter.gameObject.SetActive(false);
                    break;
                // Hides the diagonal pair m_LU and m_RD, and shows the soil pieces with those same
                // suffixes.
                case DIRECTION.LEFT_UP_SYM: 
                    m_LU.gameObject.SetActive(false);
                    m_LD.gameObject.SetActive(true);
                    m_RU.gameObject.SetActive(true);
                    m_RD.gameObject.SetActive(false);
                    m_SoilRU.gameObject.SetActive(false);
                    m_SoilLU.gameObject.SetActive(true);
                    m_SoilLD.gameObject.SetActive(false);
                    m_SoilRD.gameObject.SetActive(true);
                    m_SoilCenter.gameObject.SetActive(false);
                    break;
                // Hides the other diagonal pair, m_LD and m_RU, yet shows m_SoilLU and m_SoilLD.
                case DIRECTION.RIGHT_UP_SYM: 
                    m_LU.gameObject.SetActive(true);
                    m_LD.gameObject.SetActive(false);
                    m_RU.gameObject.SetActive(false);
                    m_RD.gameObject.SetActive(true);
                    m_SoilRU.gameObject.SetActive(false);
                    m_SoilLU.gameObject.SetActive(true);
                    m_SoilLD.gameObject.SetActive(true);
                    m_SoilRD.gameObject.SetActive(false);
                    m_SoilCenter.gameObject.SetActive(false);
                    break;
                // Hides m_LD and m_RD and shows all four corner soil pieces. The center piece
                // depends on the extra check below.
                case DIRECTION.DOWN_ALL:
                    m_LU.gameObject.SetActive(true);
                    m_LD.gameObject.SetActive(false);
                    m_RU.gameObject.SetActive(true);
                    m_RD.gameObject.SetActive(false);
                    m_SoilRU.gameObject.SetActive(true);
                    m_SoilLU.gameObject.SetActive(true);
                    m_SoilLD.gameObject.SetActive(true);
                    m_SoilRD.gameObject.SetActive(true);
                    // A second MapController query decides the center soil. It is made only in the
                    // cases that need m_SoilCenter, and it uses the same map id and object type.
                    if (MapController.IsSameObjectTypeUnder(m_ObjectManager.m_MapId, m_ObjectManager.m_ObjectType)) {
                        m_SoilCenter.gameObject.SetActive(true);
                    } else { 
                        m_SoilCenter.gameObject.SetActive(false);
                    }
                    break;
                case DIRECTION.RIGHT_ALL:
                    m_LU.gameObject.SetActive(true);
                    m_LD.gameObject.SetActive(true);
                    m_RU.gameObject.SetActive(false);
                    m_RD.gameObject.SetActive(false);
                    m_SoilRU.gameObject.SetActive(false);
                    m_SoilLU.gameObject.SetActive(true);
                    m_SoilLD.gameObject.SetActive(false);
                    m_SoilRD.gameObject.SetActive(true);
                    m_SoilCenter.gameObject.SetActive(false);
                    break;
                // Each NON_ case leaves exactly one fence visible, the one named in the case;
                // NON_LEFT_UP keeps only m_LU. The soil pieces shown vary per case.
                case DIRECTION.NON_LEFT_UP:
                    m_LU.gameObject.SetActive(true);
                    m_LD.gameObject.SetActive(false);
                    m_RU.gameObject.SetActive(false);
                    m_RD.gameObject.SetActive(false);
                    m_SoilRU.gameObject.SetActive(false);
                    m_SoilLU.gameObject.SetActive(true);
                    m_SoilLD.gameObject.SetActive(true);
                    m_SoilRD.gameObject.SetActive(true);
                    if (MapController.IsSameObjectTypeUnder(m_ObjectManager.m_MapId, m_ObjectManager.m_ObjectType)) {
                        m_SoilCenter.gameObject.SetActive(true);
                    } else { 
                        m_SoilCenter.gameObject.SetActive(false);
                    }
                    break;
                case DIRECTION.NON_LEFT_DOWN:
                    m_LU.gameObject.SetActive(false);
                    m_LD.gameObject.SetActive(true);
                    m_RU.gameObject.SetActive(false);
                    m_RD.gameObject.SetActive(false);
                    m_SoilRU.gameObject.SetActive(false);
                    m_SoilLU.gameObject.SetActive(false);
                    m_SoilLD.gameObject.SetActive(false);
                    m_SoilRD.gameObject.SetActive(true);
                    m_SoilCenter.gameObject.SetActive(false);
                    break;
                case DIRECTION.NON_RIGH_UP:
                    m_LU.gameObject.SetActive(false);
                    m_LD.gameObject.SetActive(false);
                    m_RU.gameObject.SetActive(true);
                    m_RD.gameObject.SetActive(false);
                    m_SoilRU.gameObject.SetActive(true);
                    m_SoilLU.gameObject.SetActive(false);
                    m_SoilLD.gameObject.SetActive(true);
                    m_SoilRD.gameObject.SetActive(true);
                    if (MapController.IsSameObjectTypeUnder(m_ObjectManager.m_MapId, m_ObjectManager.m_ObjectType)) {
                        m_SoilCenter.gameObject.SetActive(true);
                    } else { 
                        m_SoilCenter.gameObject.SetActive(false);
                    }
                    break;
                case DIRECTION.NON_RIGH_DOWN:
                    m_LU.gameObject.SetActive(false);
                    m_LD.gameObject.SetActive(false);
                    m_RU.gameObject.SetActive(false);
                    m_RD.gameObject.SetActive(true);
                    m_SoilRU.gameObject.SetActive(false);
                    m_SoilLU.gameObject.SetActive(false);
                    m_SoilLD.gameObject.SetActive(true);
                    m_SoilRD.gameObject.SetActive(false);
                    m_SoilCenter.gameObject.SetActive(false);
                    break;
                // Hides all four fences, shows the two soil pieces SoilLD and SoilRD, and hides
                // SoilRU and SoilLU. The center piece again depends on IsSameObjectTypeUnder.
                case DIRECTION.ALL:
                    AllDisable();
                    m_SoilLD.gameObject.SetActive(true);
                    m_SoilRD.gameObject.SetActive(true);
                    m_SoilRU.gameObject.SetActive(false);
                    m_SoilLU.gameObject.SetActive(false);
                    if (MapController.IsSameObjectTypeUnder(m_ObjectManager.m_MapId, m_ObjectManager.m_ObjectType)) {
                        m_SoilCenter.gameObject.SetActive(true);
                    } else { 
                        m_SoilCenter.gameObject.SetActive(false);
                    }
                    break;
                // Any other DIRECTION value changes nothing, so the pieces keep whatever state the
                // previous frame left. m_CachedDirection is still overwritten below.
                default:
                    break;
            }
            m_CachedDirection = directionResult;
        } else {
            // Resets to the default look every frame while not fixed. Once the object becomes
            // fixed, the next frame applies the switch instead.
            AllEnable();
            m_SoilLD.gameObject.SetActive(false);
            m_SoilRD.gameObject.SetActive(false);
            m_SoilRU.gameObject.SetActive(true);
            m_SoilLU.gameObject.SetActive(true);
            m_SoilCenter.gameObject.SetActive(false);
            m_CachedDirection = DIRECTION.NONE;
        }
    } 
    /// <summary>
    /// Touches only the fence pieces. The callers in Update set all five soil pieces right after
    /// it.
    /// </summary>
    private void AllEnable() {
        m_LU.gameObject.SetActive(true);
        m_LD.gameObject.SetActive(true);
        m_RU.gameObject.SetActive(true);
        m_RD.gameObject.SetActive(true); 
    }
    /// <summary>
    /// Counterpart of AllEnable, used only in the ALL case. It also leaves soil pieces to the
    /// caller.
    /// </summary>
    private void AllDisable() {
        m_LU.gameObject.SetActive(false);
        m_LD.gameObject.SetActive(false);
        m_RU.gameObject.SetActive(false);
        m_RD.gameObject.SetActive(false); 
    }
} 
