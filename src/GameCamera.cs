/*
 * Singleton camera controller that drives an orthographic camera in three ways: smooth tracking of
 * a transform, a timed move to a point, and a tweened zoom-out-and-back effect around the cat
 * house. Static entry points forward to the instance registered in Awake, and most of them do
 * nothing when there is none. Tracking and Move are advanced every Update through
 * _GetNextPosition, which blends position and orthographic size over a duration that _ResetParam
 * estimates from distance and speed. The shop effect instead hands the transform to iTween
 * callbacks and disables touches until it finishes; any mode other than None makes IsMoved true.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour {
	public static Vector3 POSITION_DEFAULT = new Vector3(-27, -5 ,-1000);
    public static Vector3 POSITION_SEASIDE = new Vector3(-31, -15, -1000);
	public static int DEFAULT_SIZE = 8;
	private enum Mode {
		None,
		Tracking,
		Move,
        ShopExpEffect,
	}
	
	/// <summary>
	/// Set in Awake, so the most recently woken instance is the one every static call uses.
	/// </summary>
	private static GameCamera sInstance;
	
	[SerializeField]
	private float trackingCameraSpeed = 2f;
	[SerializeField]
	private float trackingCameraHighSpeed = 6f;
	/// <summary>
	/// A negative value means keep the current orthographic size, as _SetTargetCameraSize treats
	/// it.
	/// </summary>
	[SerializeField]
	private float trackingCameraSize = -1f;
	
	[SerializeField]
	private float moveCameraSpeed = 5f;
	[SerializeField]
	private float moveCameraHighSpeed = 5f;
	/// <summary>
	/// Scales speed for size changes: speed 2 with coefficient 0.2 gives 0.4 size units per second
	/// in the duration estimate.
	/// </summary>
	[SerializeField]
	private float sizeMoveCoefficient = 0.2f;

    [SerializeField]
    private Vector3 expEffectCatHouseOffset = Vector3.zero;
    [SerializeField]
    private float expEffectMargin = 2f;
    
    [SerializeField]
    private iTween.EaseType expEffectEaseType;
    [SerializeField]
    private float expEffectTime;
    [SerializeField]
    private float expEffectReturnTime;
    [SerializeField]
    private float expEffectReturnDelay;

    private Mode mode;
	private float elapsedTime;
	private float estimatedTime;
	private float firstCameraSize;
	private Vector2 firstCameraPosition = Vector2.zero;
	private Transform trackingTarget;
	private Vector2 trackingOffset = Vector2.zero;
	private Vector2 sumTrackingTargetPosition;
	/// <summary>
	/// Ring buffer of the last five target positions; sumTrackingTargetPosition holds their running
	/// sum, so the average needs no loop.
	/// </summary>
	private Vector2[] trackingTargetPositionHistory = new Vector2[5];
	private int historyCount;
	private Vector2 targetPosition;
	private float targetCameraSize;

    private float expEffectFromCameraSize;
    private float expEffectToCameraSize;
    private Vector3 zoomShopExpEffectBasePosition = Vector3.zero;
    private Vector3 cameraTargetPosition = Vector3.zero;
    
	public static Camera Get(){
		if(sInstance == null){
			return null;
		}
		return sInstance.GetComponent<Camera>();
	}
        
	/// <summary>
	/// Advances elapsed time and returns the next position for Tracking or Move, while also lerping
	/// the orthographic size linearly. rate climbs to 1 at estimatedTime and stays there; if
	/// estimatedTime is zero, the division gives infinity and the clamp makes rate 1 at once.
	/// </summary>
	private Vector2 _GetNextPosition(Vector2 cur) {
		elapsedTime += Time.deltaTime;
		float rate = Mathf.Clamp01(elapsedTime/estimatedTime);
		var pos = cur;
		
		// Skips the size write when the caller asked for no size change.
		if(firstCameraSize != targetCameraSize) {
			GetComponent<Camera>().orthographicSize = Mathf.Lerp(firstCameraSize, targetCameraSize, rate);
		}

		switch(mode) {
		case Mode.Tracking:
		{
			Vector2 target = trackingTarget.position;
			target += trackingOffset;
            // Swaps the oldest sample out of the sum and the new one in, so the average of five
            // samples lags and smooths a jittery target.
            sumTrackingTargetPosition -= trackingTargetPositionHistory[historyCount];
            sumTrackingTargetPosition += target;
            trackingTargetPositionHistory[historyCount] = target;
            historyCount = (historyCount + 1) % trackingTargetPositionHistory.Length;
            target = sumTrackingTargetPosition / trackingTargetPositionHistory.Length;
			// Blends from the recorded start position toward the moving average; once rate is 1
			// the camera sits on the average every frame, and tracking only ends through
			// StopTracking.
			pos = Tween.easeInOutQuad(firstCameraPosition, target, rate);
            break;
		}
		case Mode.Move:
            // Move ends itself on completion or as soon as the user touches, but the position for
            // this frame is still applied.
            if(rate >= 1f)
            {
                mode = Mode.None;
            }
            if (TouchController.GetTouchingFlag())
            {
                mode = Mode.None;
            }
			pos = Vector2.Lerp(firstCameraPosition, targetPosition, rate);
			break;
		}
		return pos;
	}

	
	/// <summary>
	/// ShopExpEffect does nothing here because iTween moves the transform during that mode.
	/// </summary>
	void Update ()
    {
		switch(mode) {
		case Mode.Tracking:
		case Mode.Move:
			{
				Vector3 pos = transform.position;
				Vector3 next = _GetNextPosition(pos);
				// Keeps the camera's own depth, since the 2D result carries no z.
				next.z = pos.z;
				transform.position = next;
				break;
			}
        case Mode.ShopExpEffect:
            break;
		}
	}
	
	/// <summary>
	/// Records the start position and size, then takes the duration as the larger of travel time
	/// and resize time. Example: distance 10 at speed 5 gives 2 s; resizing from 8 to 6 at speed 5
	/// with coefficient 0.2 gives 2 / 1 = 2 s, so estimatedTime is 2. targetCameraSize must already
	/// be set, so callers call _SetTargetCameraSize first. Every start of Tracking or Move also
	/// closes all pop-ups.
	/// </summary>
	private void _ResetParam(Mode mode, Vector2 targetPosition, float speed) {
		this.mode = mode;
		elapsedTime = 0f;
		firstCameraPosition = transform.position;
		firstCameraSize = GetComponent<Camera>().orthographicSize;
		float distance = (firstCameraPosition - targetPosition).magnitude;
		float posTime = distance / speed;
		float sizeTime = Mathf.Abs(firstCameraSize - targetCameraSize) / (speed * sizeMoveCoefficient);
		estimatedTime = Mathf.Max(posTime, sizeTime);

		UIController.AllPopUpClose();
	}

	private void _StartTracking(Transform target, Vector2 offset)
    {
		_StartTracking(target, offset, trackingCameraSpeed, trackingCameraSize);
	}
	private void _StartTrackingHighSpeed(Transform target, Vector2 offset) {
		_StartTracking(target, offset, trackingCameraHighSpeed, trackingCameraSize);
	}
	private void _StartTrackingWithSpeed(Transform target, Vector2 offset, float speed, float size) {
		_StartTracking(target, offset, speed, size);
	}
	/// <summary>
	/// Fills every history slot with the starting target, so the early averages equal it instead of
	/// mixing in stale or zero samples.
	/// </summary>
	private void _StartTracking(Transform target, Vector2 offset, float cameraSpeed, float cameraSize) {
		Vector2 targetPosition = target.position;
		targetPosition += offset;
		sumTrackingTargetPosition = Vector3.zero;
		for(int i = 0; i < trackingTargetPositionHistory.Length; ++i) {
			sumTrackingTargetPosition += targetPosition;
			trackingTargetPositionHistory[i] = targetPosition;
		}
		_SetTargetCameraSize(cameraSize);
		_ResetParam(Mode.Tracking, targetPosition, cameraSpeed);

		// Stored after _ResetParam; the target is first read on the next Update.
		trackingTarget = target;
		trackingOffset = offset;
	}
	
	private void _StopTracking() {
		mode = Mode.None;
	}
	
	/// <summary>
	/// The flag picks the move speed, and a negative size keeps the current one.
	/// </summary>
	private void _Move(Vector2 position, float cameraSize, bool highSpeed) {
		targetPosition = position;
		_SetTargetCameraSize(cameraSize);
		_ResetParam(Mode.Move, position, highSpeed ? moveCameraHighSpeed : moveCameraSpeed);
	}

	/// <summary>
	/// Jumps at once without changing mode; a size of exactly -1 keeps the current size. An active
	/// Tracking or Move keeps running and recomputes from its stored start position, so the next
	/// Update pulls the camera back onto that path.
	/// </summary>
	private void _InstantMove(Vector3 position, float size) {
		transform.position = position;
		if(size != -1f) {
			GetComponent<Camera>().orthographicSize = size;
		}
	}

	/// <summary>
	/// Any negative size means keep whatever size the camera has now.
	/// </summary>
	private void _SetTargetCameraSize(float cameraSize) {
		if(cameraSize < 0f) {
			targetCameraSize = GetComponent<Camera>().orthographicSize;
		}
		else {
			targetCameraSize = cameraSize;
		}
	}

	private void Awake () {
		sInstance = this;
	}
	
	/// <summary>
	/// Unity's boolean test on sInstance also treats a destroyed camera as absent.
	/// </summary>
	public static void StartTracking(Transform target, Vector2 offset) {
		if(sInstance) {
			sInstance._StartTracking(target, offset);
		}
	}
	
	public static void StartTrackingHighSpeed(Transform target, Vector2 offset) {
		if(sInstance) {
			sInstance._StartTrackingHighSpeed(target, offset);
		}
	}
	
	public static void StartTrackingToDefaultSize(Transform target, Vector2 offset) {
		if(sInstance) {
			sInstance._StartTrackingWithSpeed(target, offset, sInstance.trackingCameraSpeed, GameCamera.DEFAULT_SIZE);
		}
	}
	
	public static void StartTrackingToDefaultSizeHighSpeed(Transform target, Vector2 offset) {
		if(sInstance) {
			sInstance._StartTrackingWithSpeed(target, offset, sInstance.trackingCameraHighSpeed, GameCamera.DEFAULT_SIZE);
		}
	}
	
	public static void StartTrackingWithDetail(Transform target, Vector2 offset, float speed, float size) {
		if(sInstance) {
			sInstance._StartTrackingWithSpeed(target, offset, speed, size);
		}
	}
	
	public static void StopTracking() {
		if(sInstance) {
			sInstance._StopTracking();
		}
	}
	
	public static void Move(Vector2 position, float cameraSize = -1f) {
		if(sInstance) {
			sInstance._Move(position, cameraSize, false);
		}
	}

	public static void MoveHighSpeed(Vector2 position, float cameraSize = -1f) {
		if(sInstance) {
			sInstance._Move(position, cameraSize, true);
		}
	}

	public static void InstantMove(Vector3 position, float size = -1f) {
		if(sInstance) {
			sInstance._InstantMove(position, size);
		}
	}

	/// <summary>
	/// True for Tracking, which lasts until StopTracking, as well as for Move and the shop effect.
	/// </summary>
	public static bool IsMoved() {
		return sInstance && sInstance.mode != Mode.None;
	}

	public static Vector3 Position {
		get {
			if(sInstance == null) {
				return Vector3.zero;
			}
			return sInstance.transform.position;
		}
	}

	/// <summary>
	/// Unlike the other static calls, this one assumes a camera instance exists.
	/// </summary>
	public static Ray GetRay(Vector3 screenPoint) {
		return sInstance.GetComponent<Camera>().ScreenPointToRay(screenPoint);
	}

    public static void ZoomShopExpEffect(Vector3 pos)
    {
        sInstance._ZoomShopExpEffect((Vector2)pos);
    }

    /// <summary>
    /// Returns the corner of the cat house collider bounds, grown by the margin in x and y, that
    /// lies farthest from v by squared distance, or v itself if no object exists at that path.
    /// Example: bounds (0,0) to (4,2), margin 2, v (1,1): the corners are (-2,-2), (6,4), (-2,4)
    /// and (6,-2), with squared distances 18, 34, 18 and 34, so (6,4) wins.
    /// </summary>
    private Vector2 _GetCatHouseFarPoint(Vector2 v)
    {
        var catHouse = GameObject.Find("Game/CATHOUSE");
        if (catHouse == null)
        {
            return v;
        }
        Vector2 topVector = v;

        var margin = new Vector3(expEffectMargin, expEffectMargin);
        var min = catHouse.GetComponent<Collider>().bounds.min - margin;
        var max = catHouse.GetComponent<Collider>().bounds.max + margin;
        
        Vector2[] vs = new Vector2[]{
            min, max, (Vector2)new Vector3(min.x, max.y), (Vector2)new Vector3(max.x, min.y)
        };

        Vector2 maxV = vs[0];
        float maxD = (maxV - topVector).sqrMagnitude;

        // The comparison is strict, so on a tie the earlier corner in the array is kept.
        for (int i = 1; i < vs.Length; ++i)
        {
            float d = (vs[i] - topVector).sqrMagnitude;
            if (maxD < d)
            {
                maxV = vs[i];
                maxD = d;
            }
        }
        return maxV;
    }

    private void _StopZoomShopEffect()
    {
        TouchController.m_TouchableFlag = true;
        iTween.Stop(gameObject);
    }

    public static bool IsPlayingShopExpEffect()
    {
        if (sInstance == null)
        {
            return false;
        }
        return sInstance.mode == Mode.ShopExpEffect;
    }

    /// <summary>
    /// Starts only from idle. Pushes the focus point away from the far corner by twice the margin,
    /// aims at the midpoint between it and the corner, and picks a size that fits the corner: the
    /// vertical half-extent d1, or the horizontal half-extent converted by the pixel aspect ratio
    /// d2, but never smaller than the current size.
    /// </summary>
    private void _ZoomShopExpEffect(Vector2 pos)
    {
        if (mode != Mode.None)
        {
            return;
        }
        mode = Mode.ShopExpEffect;
        // Touch stays disabled until the return tween completes.
        TouchController.m_TouchableFlag = false;

        var v = _GetCatHouseFarPoint(pos);
        // Example: pos (0,0), corner (6,4), margin 2 moves pos about 4 units to (-3.33,-2.22); the
        // midpoint is (1.33,0.89), d1 = 3.11, and on a 1920x1080 screen d2 = 4.67 x 0.5625 = 2.62,
        // so the size is 3.11 unless the current size is larger.
        pos += (pos - v).normalized * (expEffectMargin + expEffectMargin);

        Vector3 endPoint = (Vector3)((pos + v) * 0.5f);
        Debug.Log(pos + " " + v);
        expEffectFromCameraSize = GetComponent<Camera>().orthographicSize;
        var d1 = Mathf.Abs(v.y - endPoint.y);
        var d2 = Mathf.Abs(v.x - endPoint.x) * GetComponent<Camera>().pixelHeight / GetComponent<Camera>().pixelWidth;
        // Orthographic size is half the view height, so the half-extents compare directly with it.
        expEffectToCameraSize = Mathf.Max(d2, d1);
        expEffectToCameraSize = Mathf.Max(expEffectToCameraSize, expEffectFromCameraSize);
        zoomShopExpEffectBasePosition = transform.position;
        endPoint.z = transform.position.z;
        cameraTargetPosition = endPoint;

        // Zoom-out tween; every frame recomputes the size from progress, and completion starts the
        // return trip.
        iTween.MoveTo(gameObject, iTween.Hash(
            "position", endPoint,
            "time", expEffectTime,
            "easetype", expEffectEaseType,
            "onupdatetarget", gameObject,
            "onupdate", "_UpdateZoomOutShopExpEffect",
            "oncompletetarget", gameObject,
            "oncomplete", "_OnCompleteZoomOutShopExpEffect"
            ));
    }

    private void _UpdateZoomOutShopExpEffect()
    {
        // Progress is the share of the base-to-target distance already covered: 0 at the base
        // gives the start size, and 1 at the target gives the zoomed-out size.
        float rate = Mathf.Clamp01(1 - (transform.position - cameraTargetPosition).magnitude / (zoomShopExpEffectBasePosition - cameraTargetPosition).magnitude);
        GetComponent<Camera>().orthographicSize = Mathf.Lerp(expEffectFromCameraSize, expEffectToCameraSize, rate);
    }

    /// <summary>
    /// After the delay, returns to the stored base position and reuses the same update, so the size
    /// eases back to the start size as the camera nears home.
    /// </summary>
    private void _OnCompleteZoomOutShopExpEffect()
    {
        iTween.MoveTo(gameObject, iTween.Hash(
            "position", zoomShopExpEffectBasePosition,
            "time", expEffectReturnTime,
            "easetype", expEffectEaseType,
            "onupdate", "_UpdateZoomOutShopExpEffect",
            "onupdatetarget", gameObject,
            "oncomplete", "_OnCompleteZoomShopExpEffect",
            "oncompletetarget", gameObject,
            "delay", expEffectReturnDelay
        ));
    }

    private void _OnCompleteZoomShopExpEffect()
    {
        // Clears the effect state only if the effect is still the current mode.
        if (mode == Mode.ShopExpEffect)
        {
            TouchController.m_TouchableFlag = true;
            mode = Mode.None;
        }
    }
}
