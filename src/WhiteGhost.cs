/*
 * A ghost decoration that, when EnableInvisiable is set, cycles its sprites between visible and
 * faded. Update counts time down, then lerps color and scale toward the faded targets built in
 * Start over disappearTime. It then flips state and draws a new random duration. IsUsable refuses
 * characters during the faded wait but shortens that wait.
 */
using System.Linq;
using UnityEngine;

public class WhiteGhost : DecopartsManager
{
	#region INFO

	public class RoutineParam
	{
		public Vector3 entryPoint;	
	}

	#endregion

	#region SERIALIZE

	[SerializeField] private CharacterState changeState = CharacterState.Decoparts_WhiteGhost;
	[SerializeField] private Vector3 entryPoint;

	[SerializeField] private float disappearTime		= 1.0f;		// 消えるまでの時間
	[SerializeField] private float disappearAlpha		= 0.15f;	// 半透明化するパーセンテージ
	
	[SerializeField] private float minInvisiableTime    = 2.0f;		// 非表示の間隔（最小）
	[SerializeField] private float maxInvisiableTime    = 5.0f;		// 非表示の間隔（最大）
	[SerializeField] private float minVisiableTime      = 10.0f;	// 表示する間隔（最小）
	[SerializeField] private float maxVisiableTime      = 15.0f;	// 表示する間隔（最大）
	
	[SerializeField] private bool EnableInvisiable;
	[SerializeField] private exSprite[] invisiableSprites;
	
	#endregion

	public float time;

	private enum VisiableState
	{
		Visiable = 0,
		Invisiable,
	}

	private VisiableState state = VisiableState.Visiable;

	// スプライトのオリジナル色＆スケール
	private Vector2[] defaultScale;
	// スプライト縮小後の色＆スケール
	private Vector2[] targetScale;

	private Color[] defaultColor;
	private Color[] targetColor;
	
	public override Vector3[] GetEntryPoints()
	{
		return this.RevisionTurn(new Vector3[]{ this.entryPoint, });
	}

	private void Start()
	{
		time = Random.Range(minVisiableTime, maxVisiableTime);	// ランダム表示

		// 初期の表示状態を作る
		{
			defaultColor = new Color[invisiableSprites.Length];
			targetColor = new Color[invisiableSprites.Length];
			defaultScale = new Vector2[invisiableSprites.Length];
			targetScale = new Vector2[invisiableSprites.Length];

			for (int i = 0; i < invisiableSprites.Length; i++) {
				exSprite item = invisiableSprites[i];

				// スケール
				{
					Vector2 scale = this.RevisionTurn(item.scale);
					this.defaultScale[i] = scale;
					// The faded target is 25% larger and has only its alpha scaled; for example,
					// alpha 1.0 with disappearAlpha 0.15 becomes 0.15.
					this.targetScale[i] = scale * 1.25f;
				}

				// 半透明状態
				{
					Color color = item.color;
					defaultColor[i] = color;

					// アルファのみ
					color.a = color.a * disappearAlpha;
					targetColor[i] = color;
				}
			}
		}
	}

	// Update is called once per frame
	protected override void Update()
	{
		base.Update();

		if (!EnableInvisiable || invisiableSprites.Length == 0) return;

		// While objManager is not fixed, the sprites are held at their defaults and the visible
		// countdown is redrawn every frame, so fading starts only once it is fixed.
		if (!objManager.IsFixed()) {
			this._SetDefaultColor();
			state = VisiableState.Visiable;

			// ランダム表示
			this.time = Random.Range(minVisiableTime, maxVisiableTime);
			return;
		}
		
		this.time -= Time.deltaTime;
		
		if (this.time > 0f) {
			return;
		}
		
		// Once time is negative it measures how far the fade has progressed. When fading out, prog
		// runs from 1 to 0 (disappearTime 1 and time -0.25 give 0.75). When fading in, it runs
		// from 0 to 1, and _SetColor goes from the target at 0 to the default at 1.
		float prog = 0f;
		if (state == VisiableState.Visiable) {					// 完全に消えるまでの時間
			prog = (this.disappearTime + this.time) / disappearTime;
		} else {
			prog =  (-this.time) / disappearTime;
		}
		
		prog = Mathf.Clamp01(prog);
		this._SetColor(prog);
		
		// The state flips only after the full fade. The new positive time makes Update return
		// early, so the sprites hold their end color until the next fade.
		if (-this.time > this.disappearTime) {
			if (state == VisiableState.Visiable) {
				state = VisiableState.Invisiable;

				// ランダム非表示時間
				this.time = Random.Range(minInvisiableTime, maxInvisiableTime);
			} else {
				state = VisiableState.Visiable;

				// ランダム表示時間
				this.time = Random.Range(minVisiableTime, maxVisiableTime);
			}
		}
	}

	private void _SetDefaultColor()
	{
		for(int i=0; i < invisiableSprites.Length; i++) {
			exSprite item = invisiableSprites[i];
			item.color = this.defaultColor[i];
			item.scale = this.RevisionTurn(this.defaultScale[i]);
		}
	}

	private void _SetColor(float a)
	{
		for(int i=0; i < invisiableSprites.Length; i++) {
			exSprite item = invisiableSprites[i];
			item.color = Color.Lerp(this.targetColor[i], this.defaultColor[i], a);

			// スケール
			Vector2 scale = Vector2.Lerp(targetScale[i], defaultScale[i], a);
			item.scale = this.RevisionTurn(scale);
		}
	}

	protected override DecopartsManager.Param IsUsable(Character chara)
	{
		if (state == VisiableState.Invisiable && this.time > 0.0f) {
			// Capping the remaining hidden time at one second means a character checking the ghost
			// brings it back within a second, though it is still refused now.
			time = Mathf.Min(time, 1.0f);
			return null;
		}

		Vector3	charaDist = chara.transform.localPosition - this.transform.localPosition;
		Vector3	entryPoint = this.RevisionTurn(this.entryPoint);
		if ((entryPoint - charaDist).sqrMagnitude > ENTRY_DISTANCE_LIMIT_SQR) return null;

		RoutineParam param = new RoutineParam() {
				entryPoint = entryPoint,
			};
			
		return this.CreateParam(this.changeState, param);
	}
	
}
