/*
 * Drives the title screen dialog: it fades and animates the title elements, shows the menu once
 * its open animation has played, and reacts to the menu buttons. Button presses are ignored until
 * OpenUI's timer sets enableUI and again after Start is pressed; RestoreStartButton clears that
 * lock and puts the moved objects back. Pressing Start plays the fall animations, fades the start
 * button and then sets the public m_StartGame flag, which _EnableTitleObjects clears again. In any
 * build, a PROD or STG host, or a host mismatch between the two HTTP singletons, logs an error and
 * pauses the Editor.
 */
using System;
using System.Collections;
using UnityEngine;

public class Title : DialogBase
{
    public static Title sInstance;
    public bool m_StartGame;
    public GameObject DebugVersion;
    public TextMesh DebugVersionText;
    [SerializeField]
    private exSprite gameStartButtonSprite;
    [SerializeField]
    private float gameStartButtonFadeoutTime;
    [SerializeField]
    private FallObjectInfo[] fallObjectsWhenGameStart;
    [SerializeField]
    private GameObject[] startupObjects;
    private exSprite[] exSpriteArray;
    private float[] firstAlpha;
    [SerializeField]
    private ParticleEmitter emittor;
    [SerializeField]
    private ShootingStarManager shootingStart;
    [SerializeField]
    private Animation[] openUIAnimations;
    [SerializeField]
    private string openUIAnime;
    private bool enableUI;
    [SerializeField]
    private Camera nyankoTouchCamera;
    private SimpleTapUtility tapUtility;
    private bool m_PushedGameStart;

    /// <summary>
    /// Scales each child exSprite's alpha by a, relative to the alpha it had on the first call; for
    /// example, a first alpha of 0.8 and a = 0.5 gives 0.4. The child list is gathered once, so
    /// sprites added later are not affected.
    /// </summary>
    private void _SetAlpha(float a)
    {
        if (this.exSpriteArray == null)
        {
            this.exSpriteArray = base.GetComponentsInChildren<exSprite>();
            this.firstAlpha = Array.ConvertAll<exSprite, float>(this.exSpriteArray, s => s.color.a);
        }
        for (int i = 0; i < this.exSpriteArray.Length; i++)
        {
            if (this.exSpriteArray[i] != null)
            {
                Color color = this.exSpriteArray[i].color;
                color.a = this.firstAlpha[i] * a;
                this.exSpriteArray[i].color = color;
            }
        }
    }

    /// <summary>
    /// Stops particle and shooting-star emission, then fades the given sprites from their current
    /// colours, together with all child sprites, over time seconds, one frame per step. A zero or
    /// negative time skips straight to the end state, where the given sprites become transparent
    /// white.
    /// </summary>
    public IEnumerator Fadeout(float time, exSprite[] sprites)
    {
        if (this.emittor != null)
        {
            this.emittor.emit = false;
        }
        if (this.shootingStart != null)
        {
            this.shootingStart.emit = false;
            this.shootingStart.AllStarTap();
        }
        Color[] beginColor = Array.ConvertAll<exSprite, Color>(sprites, sprite => sprite.color);
        float alpha = 1f;
        for (float t = 0f; t < time; t += Time.deltaTime)
        {
            alpha = Mathf.Clamp01(1f - (t / time));
            if (sprites != null)
            {
                for (int spriteIndex = 0; spriteIndex < sprites.Length; spriteIndex++)
                {
                    exSprite sprite = sprites[spriteIndex];
                    Color color = beginColor[spriteIndex];
                    color.a *= alpha;
                    sprite.color = color;
                }
            }
            this._SetAlpha(alpha);
            yield return null;
        }
        if (sprites != null)
        {
            foreach (exSprite sprite in sprites)
            {
                sprite.color = new Color(1f, 1f, 1f, 0f);
            }
        }
        this._SetAlpha(0f);
    }

    public void StopShootingStarEmit()
    {
        this.shootingStart.emit = false;
    }

    public void SetEnabledObject(bool enable)
    {
        foreach (GameObject obj2 in this.startupObjects)
        {
            if (obj2 != null)
            {
                obj2.SetActive(enable);
            }
        }
        // Whatever the value of enable, hides the PlayMovie button under the first startup object
        // and moves Config. This needs startupObjects[0] to have both children.
        this.startupObjects[0].transform.FindChild("RightBottomAnchor/PlayMovie").gameObject.SetActive(false);
        this.startupObjects[0].transform.FindChild("RightBottomAnchor/Config").transform.localPosition = new Vector3(-110f, 120f, -0.5f);
    }

    public void PlayBGM()
    {
        float fadeTime = 0f;
        EL_Singleton<SoundManager>.GetInstance().FadeinBGM(fadeTime, BGMClips.BGM_MainTitle, null);
    }

    /// <summary>
    /// Plays openUIAnime on each animation and enables the buttons after the longest one ends.
    /// Speed 0.8 is set on each animation's default clip state, so the wait is that clip's length /
    /// 0.8; for example, a 2 s clip gives 2.5 s.
    /// </summary>
    public void OpenUI()
    {
        float longestClip = 0f;
        foreach (Animation animation in this.openUIAnimations)
        {
            if (animation != null)
            {
                float speed = 0.8f;
                animation[animation.clip.name].speed = speed;
                animation.Play(this.openUIAnime);
                longestClip = Mathf.Max(longestClip, animation.clip.length / speed);
                ButtonManager button = animation.GetComponent<ButtonManager>();
                if (button != null)
                {
                    button.SetDefaultScale(Vector3.one);
                }
            }
        }
        base.StartCoroutine(this._EnableUI(longestClip));
    }

    private IEnumerator _EnableUI(float time)
    {
        yield return new WaitForSeconds(time);
        this.enableUI = true;
    }

    /// <summary>
    /// Shrinks the menu to zero scale; enableUI keeps its current value.
    /// </summary>
    public void CloseUI()
    {
        foreach (Animation animation in this.openUIAnimations)
        {
            if (animation != null)
            {
                animation.gameObject.transform.localScale = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// Registers this object as sInstance and hands the touch camera to the tap utility.
    /// </summary>
    private void Awake()
    {
        sInstance = this;
        this.tapUtility = new SimpleTapUtility();
        this.tapUtility.AddCamera(this.nyankoTouchCamera);
        // Debug builds, or a build with the debug menu on, show the version and host label and
        // write the host warnings into it; release builds only log them. Debug.Break pauses play
        // in the Editor.
        if (!Property.release || Property.debugMenu)
        {
            if (this.DebugVersion != null)
            {
                this.DebugVersion.SetActive(true);
            }
            if (this.DebugVersionText != null)
            {
                this.DebugVersionText.text = "Ver " + Native.getVersion() + " " + Singleton<HTTP>.I.HttpHostType.ToString();
            }
            // The hosts of HTTPRequest2 and HTTP are compared as ints, so their enum values must
            // line up.
            if ((int)Singleton<HTTPRequest2>.I.GetEnv() != (int)Singleton<HTTP>.I.HttpHostType)
            {
                this.DebugVersionText.text = "!!!!!HTTP ERROR!!!!!";
                Debug.LogError("!!!!!HTTP ERROR!!!!!");
                Debug.Break();
            }
            if ((Singleton<HTTP>.I.HttpHostType == HTTP_HOST.PROD) || (Singleton<HTTP>.I.HttpHostType == HTTP_HOST.STG))
            {
                this.DebugVersionText.text = "!!!!!AMERICAN ONLY!!!!!";
                Debug.LogError("!!!!!AMERICAN ONLY!!!!!");
                Debug.Break();
            }
        }
        else
        {
            if ((Singleton<HTTP>.I.HttpHostType == HTTP_HOST.PROD) || (Singleton<HTTP>.I.HttpHostType == HTTP_HOST.STG))
            {
                Debug.LogError("!!!!!AMERICAN ONLY!!!!!");
                Debug.Break();
            }
            if ((int)Singleton<HTTPRequest2>.I.GetEnv() != (int)Singleton<HTTP>.I.HttpHostType)
            {
                Debug.LogError("!!!!!HTTP ERROR!!!!!");
                Debug.Break();
            }
        }
    }

    private void Update()
    {
        base.CheckTouch();
        this.tapUtility.CheckTouch();
        if (Property.debugMenu)
        {
            // Used heap in bytes divided by 1048576 gives MB, shown next to the device's total
            // memory in MB.
            this.DebugVersionText.text = string.Concat(new object[] { "Ver ", Native.getVersion(), " ", Singleton<HTTP>.I.HttpHostType.ToString(), "\n", Profiler.usedHeapSize / 1048576u, " / ", SystemInfo.systemMemorySize, " MB" });
        }
    }

    /// <summary>
    /// Plays each fall animation, fades the start button over gameStartButtonFadeoutTime, then
    /// waits out the rest of the longest clip before setting m_StartGame. For example, a 1.5 s clip
    /// with a 0.5 s fade waits 1 s more after the fade.
    /// </summary>
    private IEnumerator _DisableTitleObjects()
    {
        float time = 0f;
        foreach (FallObjectInfo info in this.fallObjectsWhenGameStart)
        {
            time = Mathf.Max(info.clip.length, time);
            Animation fallAnimation = info.obj.GetComponent<Animation>();
            fallAnimation.Play(info.clip.name);
        }
        for (float t = 0f; t < this.gameStartButtonFadeoutTime; t += Time.deltaTime)
        {
            this.gameStartButtonSprite.color = new Color(1f, 1f, 1f, 1f - Mathf.Clamp01(t / this.gameStartButtonFadeoutTime));
            yield return null;
        }
        this.gameStartButtonSprite.color = new Color(1f, 1f, 1f, 0f);
        BootController.sInstance.ProgressLoading2(0f);
        yield return null;
        yield return new WaitForSeconds(time - this.gameStartButtonFadeoutTime);
        this.m_StartGame = true;
    }

    /// <summary>
    /// Undoes _DisableTitleObjects: stops the fall animations, puts known objects back at fixed
    /// positions by name, restores the start button and hides the loading display, then clears
    /// m_StartGame a frame later. Objects with any other name stay where their stopped animation
    /// left them.
    /// </summary>
    private IEnumerator _EnableTitleObjects()
    {
        foreach (FallObjectInfo info in this.fallObjectsWhenGameStart)
        {
            info.obj.GetComponent<Animation>().Stop();
            string name = info.obj.name;
            switch (name)
            {
                case "Config":
                    info.obj.transform.localPosition = new Vector3(0f, 0f, 0f);
                    break;

                case "PlayMovie":
                    info.obj.transform.localPosition = new Vector3(0f, 0f, 0f);
                    break;

                case "neko1offset":
                    info.obj.transform.localPosition = new Vector3(-321.4194f, -106.0708f, 0f);
                    break;

                case "neko2offset":
                    info.obj.transform.localPosition = new Vector3(318.2354f, -108.6318f, 0f);
                    break;

                case "AdvancedText":
                    info.obj.transform.localPosition = new Vector3(0f, 2.399996f, -1f);
                    break;
            }
        }
        this.gameStartButtonSprite.color = new Color(1f, 1f, 1f, 1f);
        BootController.sInstance.HideLoading2();
        BootController.sInstance.ProgressLoading2(0f);
        yield return null;
        this.m_StartGame = false;
    }

    /// <summary>
    /// Ignored until the open animation has finished and after Start has been pressed, so Start
    /// cannot be triggered twice.
    /// </summary>
    public override void ButtonReleased(ButtonManager iButton)
    {
        if (!this.m_PushedGameStart && this.enableUI)
        {
            string name = iButton.name;
            switch (name)
            {
                case "PlayMovie":
                    base.StartCoroutine(PlayOpeningMovie());
                    break;

                case "Start":
                    WebRequest.sInstance.sendPushStartActionLog();
                    this.m_PushedGameStart = true;
                    base.StartCoroutine(this._DisableTitleObjects());
                    break;

                case "Config":
                    UIController.OpenDialog("DialogConfig", null);
                    break;

                case "Friend":
                    UIController.OpenDialog("DialogCheckInviteMode", null);
                    break;

                // Clears the load-finished flag and switches to the CacheClear scene; the Yes/No
                // dialog's callbacks do nothing.
                case "CacheClear":
                    SaveDataManager.LoadFinishFlag = false;
                    Application.LoadLevel("CacheClear");
                    UIController.OpenYesNoDialog(null, "Cache Clear", delegate {
                    }, delegate {
                    });
                    break;
            }
        }
    }

    /// <summary>
    /// Plays op.mp4 full screen with hidden controls, fitted to its aspect ratio on a black
    /// background.
    /// </summary>
    public static IEnumerator PlayOpeningMovie()
    {
        Handheld.PlayFullScreenMovie("op.mp4", Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFit);
        yield return new WaitForEndOfFrame();
    }

    public override bool IsMoneyEnable()
    {
        return false;
    }

    /// <summary>
    /// Same steps as the Start case in ButtonReleased.
    /// </summary>
    private void PushStartButton()
    {
        WebRequest.sInstance.sendPushStartActionLog();
        this.m_PushedGameStart = true;
        base.StartCoroutine(this._DisableTitleObjects());
    }

    /// <summary>
    /// Unlocks ButtonReleased and runs _EnableTitleObjects to undo the start sequence.
    /// </summary>
    public void RestoreStartButton()
    {
        this.m_PushedGameStart = false;
        base.StartCoroutine(this._EnableTitleObjects());
    }

    /// <summary>
    /// Pairs an object with the clip it plays when Start is pressed; obj must have an Animation
    /// component holding that clip.
    /// </summary>
    [Serializable]
    public class FallObjectInfo
    {
        public GameObject obj;
        public AnimationClip clip;
    }
}
