// Stands in for the iTween tweening plug-in: MoveTo/ScaleTo over game time, Stop, Hash, EaseType.
using System.Collections;
using UnityEngine;

/// <summary>
/// iTween also offers RotateTo, ValueTo, FadeTo, the punch and shake families and named tweens with
/// StopByName. This stub has only MoveTo, ScaleTo, Stop and Hash.
/// </summary>
public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInQuad, easeOutQuad, easeInOutQuad,
		easeInCubic, easeOutCubic, easeInOutCubic,
		easeInQuart, easeOutQuart, easeInOutQuart,
		easeInQuint, easeOutQuint, easeInOutQuint,
		easeInSine, easeOutSine, easeInOutSine,
		easeInExpo, easeOutExpo, easeInOutExpo,
		easeInCirc, easeOutCirc, easeInOutCirc,
		linear, spring,
		easeInBounce, easeOutBounce, easeInOutBounce,
		easeInBack, easeOutBack, easeInOutBack,
		easeInElastic, easeOutElastic, easeInOutElastic,
		punch
	}

	enum Kind { Move, Scale }

	Kind m_Kind;
	Hashtable m_Args;
	float m_Time = 1f;
	float m_Delay;
	float m_Running;
	EaseType m_EaseType = EaseType.easeOutExpo;
	bool m_IsLocal;
	bool m_Started;
	bool m_Stopped;
	Vector3 m_From, m_To;

	// Key/value pairs as a Hashtable; null (and an error) for an odd count.
	public static Hashtable Hash(params object[] args)
	{
		if (args.Length % 2 != 0)
		{
			Debug.LogError("Tween Error: Hash requires an even number of arguments!");
			return null;
		}
		Hashtable table = new Hashtable(args.Length / 2);
		for (int i = 0; i < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	// Keys: "position" (Vector3 or Transform) or "x"/"y"/"z", "islocal", "time", "delay", "easetype",
	// "onstart"/"onupdate"/"oncomplete" with their "...target" and "...params".
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }

	// Keys: "scale" (Vector3 or Transform) or "x"/"y"/"z", and the timing and callback keys of MoveTo.
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }

	// Stops and removes every tween of the object.
	public static void Stop(GameObject target)
	{
		if (target == null) return;
		foreach (iTween t in target.GetComponents<iTween>()) t.Dispose();
	}

	static void Launch(GameObject target, Hashtable args, Kind kind)
	{
		if (target == null || args == null) return;
		Hashtable clean = new Hashtable();
		foreach (DictionaryEntry e in args) clean[e.Key.ToString().ToLowerInvariant()] = e.Value;
		// A new tween of the same kind replaces the running one.
		foreach (iTween old in target.GetComponents<iTween>())
			if (!old.m_Stopped && old.m_Kind == kind) old.Dispose();
		iTween t = target.AddComponent<iTween>();
		t.m_Kind = kind;
		t.m_Args = clean;
		// Only "time" and "delay" control timing here. The "speed", "looptype" and
		// "ignoretimescale" keys that iTween reads are ignored, so a tween always runs once over
		// game time.
		if (clean.ContainsKey("time")) t.m_Time = System.Convert.ToSingle(clean["time"]);
		if (clean.ContainsKey("delay")) t.m_Delay = System.Convert.ToSingle(clean["delay"]);
		if (clean.ContainsKey("islocal")) t.m_IsLocal = (bool)clean["islocal"];
		if (clean.ContainsKey("easetype"))
		{
			object ease = clean["easetype"];
			if (ease is EaseType) t.m_EaseType = (EaseType)ease;
			else
			{
				try { t.m_EaseType = (EaseType)System.Enum.Parse(typeof(EaseType), ease.ToString(), true); }
				catch (System.ArgumentException) { }
			}
		}
	}

	void Update()
	{
		if (m_Stopped || m_Args == null) return;
		if (!m_Started)
		{
			if (m_Delay > 0f)
			{
				m_Delay -= Time.deltaTime;
				if (m_Delay > 0f) return;
			}
			m_Started = true;
			_Begin();
			_Callback("onstart");
		}
		m_Running += Time.deltaTime;
		float p = m_Time > 0f ? Mathf.Clamp01(m_Running / m_Time) : 1f;
		_Apply(new Vector3(Ease(m_EaseType, m_From.x, m_To.x, p), Ease(m_EaseType, m_From.y, m_To.y, p), Ease(m_EaseType, m_From.z, m_To.z, p)));
		_Callback("onupdate");
		if (p >= 1f)
		{
			Dispose();
			_Callback("oncomplete");
		}
	}

	// Start values are taken when the tween starts (after its delay), as iTween does.
	void _Begin()
	{
		string key = m_Kind == Kind.Move ? "position" : "scale";
		m_From = _Current();
		m_To = m_From;
		object goal = m_Args[key];
		if (goal is Transform)
		{
			Transform g = (Transform)goal;
			m_To = m_Kind == Kind.Scale ? g.localScale : (m_IsLocal ? g.localPosition : g.position);
		}
		else if (goal is Vector3) m_To = (Vector3)goal;
		else if (goal is Vector2) m_To = new Vector3(((Vector2)goal).x, ((Vector2)goal).y, m_From.z);
		else
		{
			if (m_Args.ContainsKey("x")) m_To.x = System.Convert.ToSingle(m_Args["x"]);
			if (m_Args.ContainsKey("y")) m_To.y = System.Convert.ToSingle(m_Args["y"]);
			if (m_Args.ContainsKey("z")) m_To.z = System.Convert.ToSingle(m_Args["z"]);
		}
	}

	Vector3 _Current()
	{
		if (m_Kind == Kind.Scale) return transform.localScale;
		return m_IsLocal ? transform.localPosition : transform.position;
	}

	void _Apply(Vector3 v)
	{
		if (m_Kind == Kind.Scale) transform.localScale = v;
		else if (m_IsLocal) transform.localPosition = v;
		else transform.position = v;
	}

	// Sends the named method to "<name>target" (default: this object) with "<name>params".
	void _Callback(string name)
	{
		string method = m_Args[name] as string;
		if (string.IsNullOrEmpty(method)) return;
		GameObject target = m_Args[name + "target"] as GameObject;
		if (target == null) target = gameObject;
		if (target == null) return;
		target.SendMessage(method, m_Args[name + "params"], SendMessageOptions.DontRequireReceiver);
	}

	void Dispose()
	{
		m_Stopped = true;
		Destroy(this);
	}

	// Robert Penner's easing equations, as iTween uses them (start, end, value 0..1).
	static float Ease(EaseType type, float start, float end, float v)
	{
		float d = end - start;
		const float s = 1.70158f;
		switch (type)
		{
			case EaseType.easeInQuad: return d * v * v + start;
			case EaseType.easeOutQuad: return -d * v * (v - 2f) + start;
			case EaseType.easeInOutQuad:
				v *= 2f;
				if (v < 1f) return d * 0.5f * v * v + start;
				v -= 1f;
				return -d * 0.5f * (v * (v - 2f) - 1f) + start;
			case EaseType.easeInCubic: return d * v * v * v + start;
			case EaseType.easeOutCubic: v -= 1f; return d * (v * v * v + 1f) + start;
			case EaseType.easeInOutCubic:
				v *= 2f;
				if (v < 1f) return d * 0.5f * v * v * v + start;
				v -= 2f;
				return d * 0.5f * (v * v * v + 2f) + start;
			case EaseType.easeInQuart: return d * v * v * v * v + start;
			case EaseType.easeOutQuart: v -= 1f; return -d * (v * v * v * v - 1f) + start;
			case EaseType.easeInOutQuart:
				v *= 2f;
				if (v < 1f) return d * 0.5f * v * v * v * v + start;
				v -= 2f;
				return -d * 0.5f * (v * v * v * v - 2f) + start;
			case EaseType.easeInQuint: return d * v * v * v * v * v + start;
			case EaseType.easeOutQuint: v -= 1f; return d * (v * v * v * v * v + 1f) + start;
			case EaseType.easeInOutQuint:
				v *= 2f;
				if (v < 1f) return d * 0.5f * v * v * v * v * v + start;
				v -= 2f;
				return d * 0.5f * (v * v * v * v * v + 2f) + start;
			case EaseType.easeInSine: return -d * Mathf.Cos(v * (Mathf.PI * 0.5f)) + d + start;
			case EaseType.easeOutSine: return d * Mathf.Sin(v * (Mathf.PI * 0.5f)) + start;
			case EaseType.easeInOutSine: return -d * 0.5f * (Mathf.Cos(Mathf.PI * v) - 1f) + start;
			case EaseType.easeInExpo: return d * Mathf.Pow(2f, 10f * (v - 1f)) + start;
			case EaseType.easeOutExpo: return d * (-Mathf.Pow(2f, -10f * v) + 1f) + start;
			case EaseType.easeInOutExpo:
				v *= 2f;
				if (v < 1f) return d * 0.5f * Mathf.Pow(2f, 10f * (v - 1f)) + start;
				v -= 1f;
				return d * 0.5f * (-Mathf.Pow(2f, -10f * v) + 2f) + start;
			case EaseType.easeInCirc: return -d * (Mathf.Sqrt(1f - v * v) - 1f) + start;
			case EaseType.easeOutCirc: v -= 1f; return d * Mathf.Sqrt(1f - v * v) + start;
			case EaseType.easeInOutCirc:
				v *= 2f;
				if (v < 1f) return -d * 0.5f * (Mathf.Sqrt(1f - v * v) - 1f) + start;
				v -= 2f;
				return d * 0.5f * (Mathf.Sqrt(1f - v * v) + 1f) + start;
			case EaseType.spring:
				v = Mathf.Clamp01(v);
				v = (Mathf.Sin(v * Mathf.PI * (0.2f + 2.5f * v * v * v)) * Mathf.Pow(1f - v, 2.2f) + v) * (1f + (1.2f * (1f - v)));
				return start + d * v;
			case EaseType.easeInBounce: return d - OutBounce(1f - v) * d + start;
			case EaseType.easeOutBounce: return OutBounce(v) * d + start;
			case EaseType.easeInOutBounce:
				if (v < 0.5f) return (d - OutBounce(1f - v * 2f) * d) * 0.5f + start;
				return OutBounce(v * 2f - 1f) * d * 0.5f + d * 0.5f + start;
			case EaseType.easeInBack: return d * v * v * ((s + 1f) * v - s) + start;
			case EaseType.easeOutBack: v -= 1f; return d * (v * v * ((s + 1f) * v + s) + 1f) + start;
			case EaseType.easeInOutBack:
			{
				float s2 = s * 1.525f;
				v *= 2f;
				if (v < 1f) return d * 0.5f * (v * v * ((s2 + 1f) * v - s2)) + start;
				v -= 2f;
				return d * 0.5f * (v * v * ((s2 + 1f) * v + s2) + 2f) + start;
			}
			case EaseType.easeInElastic:
			{
				if (v <= 0f) return start;
				if (v >= 1f) return end;
				float p = 0.3f, q = p / 4f;
				v -= 1f;
				return -(d * Mathf.Pow(2f, 10f * v) * Mathf.Sin((v - q) * (2f * Mathf.PI) / p)) + start;
			}
			case EaseType.easeOutElastic:
			{
				if (v <= 0f) return start;
				if (v >= 1f) return end;
				float p = 0.3f, q = p / 4f;
				return d * Mathf.Pow(2f, -10f * v) * Mathf.Sin((v - q) * (2f * Mathf.PI) / p) + d + start;
			}
			case EaseType.easeInOutElastic:
			{
				if (v <= 0f) return start;
				if (v >= 1f) return end;
				float p = 0.3f * 1.5f, q = p / 4f;
				v = v * 2f - 1f;
				if (v < 0f) return -0.5f * (d * Mathf.Pow(2f, 10f * v) * Mathf.Sin((v - q) * (2f * Mathf.PI) / p)) + start;
				return d * Mathf.Pow(2f, -10f * v) * Mathf.Sin((v - q) * (2f * Mathf.PI) / p) * 0.5f + d + start;
			}
			default: return start + d * v; // linear, punch
		}
	}

	static float OutBounce(float v)
	{
		if (v < 1f / 2.75f) return 7.5625f * v * v;
		if (v < 2f / 2.75f) { v -= 1.5f / 2.75f; return 7.5625f * v * v + 0.75f; }
		if (v < 2.5f / 2.75f) { v -= 2.25f / 2.75f; return 7.5625f * v * v + 0.9375f; }
		v -= 2.625f / 2.75f;
		return 7.5625f * v * v + 0.984375f;
	}
}
