/*
 * Short-lived sprite shown when an item is used: it loads the item's sprite asynchronously, stays
 * hidden until loading completes, then shrinks, rises to a fixed local height, fades and destroys
 * itself. The static Instantiate sets the item before Start reads it. Child particle emitters stop
 * at once when easy drawing is on, otherwise partway through.
 */
using UnityEngine;

public class UseItemAnimation : MonoBehaviour {
    
    private float m_DeltaTime;
    
    private exSprite m_Sprite;

    //初期位置
    private Vector3 m_FirstPos;
    //終了位置
    [HideInInspector]
    public float m_lastPositionY = 1f;
    private Vector3 m_LastPos;

    //投げたアイテム
    private ItemList m_Item;

    // 使うアイテムのスプライトを設定するメソッド
    public static UseItemAnimation Instantiate(UseItemAnimation prefab, ItemList item, Vector3 pos)
    {
        // Start runs later than this call, so the item assigned here is in place when Start picks
        // the sprite.
        UseItemAnimation nAnimation = Instantiate(prefab, pos, Quaternion.identity) as UseItemAnimation;
        nAnimation.m_Item = item;
        return nAnimation;
    }
    void Start()
    {
        m_Sprite = GetComponent<exSprite>();
        m_Sprite.loadAsync = true;
        m_Sprite.dynamicAtlasAutoLoad = false;

        m_Sprite.GetComponent<Renderer>().enabled = false;

        SpriteUtility.SetItemSprite(m_Sprite, m_Item, ItemMaterialType.Default);

        float nCameraSize = TouchController.sInstance.m_GameCamera.orthographicSize;
        // Camera size 5 adds nothing, giving scale 0.015; size 20 adds 0.03, giving 0.045. Animate
        // overwrites this scale every frame.
        float nCameraFix = (nCameraSize - 5f) / 15f * 0.03f;

        m_Sprite.scale = new Vector2(0.015f + nCameraFix, 0.015f + nCameraFix);
		EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.Seeding, -1);
        //初期位置
        m_FirstPos = transform.localPosition;
        //終了位置
        m_LastPos = new Vector3(m_FirstPos.x, m_lastPositionY, m_FirstPos.z);

        foreach (Transform child in transform)
        {
            ParticleEmitter emitter = child.GetComponent<ParticleEmitter>();
            if (PrefsAccessor.GetEasyDraw() && emitter != null)
            {
                emitter.emit = false;
            }
        }
    }

	private void Update()
	{
        if (m_Sprite != null && m_Sprite.IsLoadComplete())
        {
            DynamicAtlas.DynamicSpriteManager.NotifyBlitComplete(m_Sprite, m_Sprite.textureName);
            m_Sprite.GetComponent<Renderer>().enabled = true;
        }

		Animate();
	}

    /// <summary>
    /// アニメーションさせるメソッド
    /// </summary>
    private void Animate()
    {
        // Progress grows by 0.8 per second, so the effect lasts about 1.25 seconds; the scale
        // reaches its minimum at progress 0.5.
        m_DeltaTime += Time.deltaTime * .8f;

        m_Sprite.scale =
             Vector2.Lerp(new Vector2(0.021f, 0.021f), new Vector2(0.010f, 0.010f), m_DeltaTime * 2);

        // Fading covers progress 0.7 to 1.0; between 0.3 and 0.7 the emitters are switched off,
        // only once because of m_EmitterOffFlag.
        if (m_DeltaTime > .7f)
        {
            m_Sprite.color = Color.Lerp(Color.white, new Color(1, 1, 1, 0), (m_DeltaTime - .7f) / .3f);
        }
        else if (m_DeltaTime > .3f)
        {
            UnActiveEmitter();
        }

        transform.localPosition = Vector3.Lerp(m_FirstPos, m_LastPos, m_DeltaTime);

        if (m_DeltaTime > 1f)
        {
            Object.Destroy(this.gameObject);
        }
    }

    private bool m_EmitterOffFlag = false;

    /// <summary>
    /// エミッターが終了時、停止させるためのメソッド
    /// </summary>
    private void UnActiveEmitter()
    {
        // With easy drawing on, Start has already switched the emitters off.
        if (PrefsAccessor.GetEasyDraw()){
            return;
        }

        if (!m_EmitterOffFlag)
        {
            m_EmitterOffFlag = true;
            foreach (Transform child in transform)
            {
                ParticleEmitter emitter = child.GetComponent<ParticleEmitter>();

                if (emitter != null) emitter.emit = false;
            }
        }
    }
}
