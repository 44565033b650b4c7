// Stand-in for the iTween plug-in: Hashtable-driven tweens, one component per tween on the target, run in Update over game time.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>
	/// Only eleven of iTween's ease types exist here; others that iTween has, such as spring and
	/// punch, are missing.
	/// </summary>
	public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInCirc, easeOutCirc, easeInOutCirc, easeInExpo, easeOutExpo, easeInBounce, easeOutBounce }

	static readonly List<iTween> s_Live = new List<iTween>();

	public bool isRunning;

	string m_Kind, m_Name;
	Hashtable m_Args;
	EaseType m_Ease;
	float m_Time, m_Delay, m_Elapsed;
	bool m_Started, m_Paused, m_Done;
	Action<float> m_Apply;
	Func<float, object> m_Value;

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move"); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale"); }
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, "rotate"); }
	public static void ColorTo(GameObject target, Hashtable args) { Launch(target, args, "color"); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, args, "color"); }
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, "shake"); }
	public static void PunchScale(GameObject target, Hashtable args) { Launch(target, args, "punch"); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, "value"); }

	public static void Stop() { foreach (var t in Live(null, null)) t.Kill(); }
	public static void Stop(GameObject target) { foreach (var t in Live(target, null)) t.Kill(); }
	public static void StopByName(string name) { foreach (var t in Live(null, name)) t.Kill(); }
	public static void StopByName(GameObject target, string name) { foreach (var t in Live(target, name)) t.Kill(); }
	public static void Pause(GameObject target) { foreach (var t in Live(target, null)) { t.m_Paused = true; t.isRunning = false; } }
	public static void Resume(GameObject target) { foreach (var t in Live(target, null)) { t.m_Paused = false; t.isRunning = true; } }

	static List<iTween> Live(GameObject target, string name)
	{
		s_Live.RemoveAll(t => t == null);
		return s_Live.FindAll(t => (target == null || t.gameObject == target) && (name == null || t.m_Name == name));
	}

	/// <summary>
	/// Keys that are not read here, in Begin or in Call are ignored, unlike in iTween. So looptype,
	/// ignoretimescale and the onstart callbacks have no effect, and each tween plays once on
	/// scaled Time.deltaTime.
	/// </summary>
	static void Launch(GameObject target, Hashtable args, string kind)
	{
		var tween = target.AddComponent<iTween>();
		tween.m_Kind = kind;
		tween.m_Args = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
		tween.m_Name = tween.m_Args["name"] as string;
		tween.m_Ease = tween.m_Args["easetype"] is EaseType e ? e : EaseType.easeOutExpo;
		tween.m_Delay = tween.F("delay", 0f);
		tween.isRunning = true;
		s_Live.Add(tween);
	}

	void Update()
	{
		if (m_Done || m_Paused)
		{
			return;
		}
		m_Elapsed += Time.deltaTime;
		if (!m_Started)
		{
			if (m_Elapsed < m_Delay)
			{
				return;
			}
			m_Elapsed -= m_Delay;
			Begin();
		}
		float t = m_Time > 0f ? Mathf.Clamp01(m_Elapsed / m_Time) : 1f;
		m_Apply(m_Kind == "shake" || m_Kind == "punch" ? t : Ease(m_Ease, t));
		Call("onupdate", m_Value != null ? m_Value(Ease(m_Ease, t)) : m_Args["onupdateparams"]);
		if (t >= 1f && !m_Done)
		{
			Kill();
			Call("oncomplete", m_Args["oncompleteparams"]);
		}
	}

	void OnDestroy()
	{
		s_Live.Remove(this);
	}

	void Kill()
	{
		m_Done = true;
		isRunning = false;
		s_Live.Remove(this);
		Destroy(this);
	}

	void Call(string key, object arg)
	{
		var method = m_Args[key] as string;
		if (method == null)
		{
			return;
		}
		object target = m_Args[key + "target"];
		GameObject receiver = target == null ? gameObject : target as GameObject;
		if (receiver != null)
		{
			receiver.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
		}
	}

	void Begin()
	{
		m_Started = true;
		if (m_Kind != "value")
		{
			foreach (var other in Live(gameObject, null))
			{
				if (other != this && other.m_Started && other.m_Kind == m_Kind)
				{
					other.Kill();
				}
			}
		}
		m_Time = F("time", 1f);
		Transform tr = transform;
		bool local = m_Args["islocal"] is bool b && b;
		switch (m_Kind)
		{
			case "move":
				Vector3 from = local ? tr.localPosition : tr.position;
				Action<Vector3> place = p => { if (local) tr.localPosition = p; else tr.position = p; };
				float length;
				if (m_Args["path"] is Vector3[] nodes)
				{
					var points = new List<Vector3>(nodes);
					if (!(m_Args["movetopath"] is bool toPath && !toPath) && (points.Count == 0 || points[0] != from))
					{
						points.Insert(0, from);
					}
					var path = new Spline(points);
					length = path.Length;
					bool orient = m_Args["orienttopath"] is bool o && o;
					float ahead = F("lookahead", 0.05f);
					m_Apply = e =>
					{
						place(path.At(e));
						if (orient)
						{
							tr.LookAt(path.At(Mathf.Min(e + ahead, 1f)));
						}
					};
				}
				else
				{
					Vector3 to = m_Args["position"] is Transform anchor ? anchor.position : V("position", from);
					length = Vector3.Distance(from, to);
					m_Apply = e => place(from + (to - from) * e);
				}
				if (m_Args.ContainsKey("speed"))
				{
					m_Time = length / F("speed", 1f);
				}
				break;
			case "scale":
				Vector3 scaleFrom = tr.localScale, scaleTo = V("scale", scaleFrom);
				m_Apply = e => tr.localScale = scaleFrom + (scaleTo - scaleFrom) * e;
				break;
			case "rotate":
				Vector3 angles = tr.localEulerAngles, turns = Amount() * 360f;
				m_Apply = e => tr.localEulerAngles = angles + turns * e;
				break;
			case "shake":
				Vector3 rest = local ? tr.localPosition : tr.position, shake = Amount();
				m_Apply = t =>
				{
					Vector3 p = t < 1f ? rest + new Vector3(shake.x * UnityEngine.Random.Range(-1f, 1f), shake.y * UnityEngine.Random.Range(-1f, 1f), shake.z * UnityEngine.Random.Range(-1f, 1f)) * (1f - t) : rest;
					if (local) tr.localPosition = p; else tr.position = p;
				};
				break;
			case "punch":
				Vector3 baseScale = tr.localScale, punch = Amount();
				m_Apply = t => tr.localScale = baseScale + punch * ((1f - t) * Mathf.Sin(t * Mathf.PI * 5f));
				break;
			case "color":
				// The separate r, g, b and a keys that iTween's ColorTo reads are ignored here;
				// only color, or else alpha, sets the end colour.
				var renderers = m_Args["includechildren"] is bool children && !children ? GetComponents<Renderer>() : GetComponentsInChildren<Renderer>();
				var starts = new Color[renderers.Length];
				var ends = new Color[renderers.Length];
				for (int i = 0; i < renderers.Length; i++)
				{
					starts[i] = renderers[i].material.color;
					ends[i] = m_Args["color"] is Color c ? c : new Color(starts[i].r, starts[i].g, starts[i].b, F("alpha", starts[i].a));
				}
				m_Apply = e =>
				{
					for (int i = 0; i < renderers.Length; i++)
					{
						if (renderers[i] != null)
						{
							renderers[i].material.color = Mix(starts[i], ends[i], e);
						}
					}
				};
				break;
			case "value":
				object a = m_Args["from"], z = m_Args["to"];
				if (a is Vector3 v3a && z is Vector3 v3z) m_Value = e => v3a + (v3z - v3a) * e;
				else if (a is Vector2 v2a && z is Vector2 v2z) m_Value = e => v2a + (v2z - v2a) * e;
				else if (a is Color ca && z is Color cz) m_Value = e => Mix(ca, cz, e);
				else
				{
					float fa = Convert.ToSingle(a), fz = Convert.ToSingle(z);
					m_Value = e => fa + (fz - fa) * e;
				}
				m_Apply = e => { };
				break;
		}
	}

	float F(string key, float fallback)
	{
		object value = m_Args[key];
		return value == null ? fallback : Convert.ToSingle(value);
	}

	Vector3 V(string key, Vector3 fallback)
	{
		return m_Args[key] is Vector3 v ? v : fallback;
	}

	Vector3 Amount()
	{
		return m_Args["amount"] is Vector3 v ? v : new Vector3(F("x", 0f), F("y", 0f), F("z", 0f));
	}

	static Color Mix(Color a, Color b, float e)
	{
		return new Color(a.r + (b.r - a.r) * e, a.g + (b.g - a.g) * e, a.b + (b.b - a.b) * e, a.a + (b.a - a.a) * e);
	}

	static float Ease(EaseType type, float t)
	{
		switch (type)
		{
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeOutQuad: return 1f - (1f - t) * (1f - t);
			case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
			case EaseType.easeInCirc: return 1f - Mathf.Sqrt(1f - t * t);
			case EaseType.easeOutCirc: return Mathf.Sqrt(1f - (1f - t) * (1f - t));
			case EaseType.easeInOutCirc: return t < 0.5f ? (1f - Mathf.Sqrt(1f - 4f * t * t)) / 2f : (1f + Mathf.Sqrt(1f - 4f * (1f - t) * (1f - t))) / 2f;
			case EaseType.easeInExpo: return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
			case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
			case EaseType.easeInBounce: return 1f - Bounce(1f - t);
			case EaseType.easeOutBounce: return Bounce(t);
			default: return t;
		}
	}

	static float Bounce(float t)
	{
		const float k = 7.5625f, d = 2.75f;
		if (t < 1f / d) return k * t * t;
		if (t < 2f / d) { t -= 1.5f / d; return k * t * t + 0.75f; }
		if (t < 2.5f / d) { t -= 2.25f / d; return k * t * t + 0.9375f; }
		t -= 2.625f / d;
		return k * t * t + 0.984375f;
	}

	// Catmull-Rom curve through the nodes, walked by arc length so the speed along it is even.
	sealed class Spline
	{
		const int Steps = 16;
		readonly Vector3[] m_Points;
		readonly float[] m_Lengths;

		public float Length { get { return m_Lengths[m_Lengths.Length - 1]; } }

		public Spline(List<Vector3> nodes)
		{
			int n = nodes.Count;
			m_Points = new Vector3[n + 2];
			for (int i = 0; i < n; i++)
			{
				m_Points[i + 1] = nodes[i];
			}
			m_Points[0] = n > 1 ? nodes[0] + (nodes[0] - nodes[1]) : nodes[0];
			m_Points[n + 1] = n > 1 ? nodes[n - 1] + (nodes[n - 1] - nodes[n - 2]) : nodes[n - 1];
			m_Lengths = new float[Mathf.Max(n - 1, 0) * Steps + 1];
			for (int i = 1; i < m_Lengths.Length; i++)
			{
				m_Lengths[i] = m_Lengths[i - 1] + Vector3.Distance(Raw((i - 1) / (float)Steps), Raw(i / (float)Steps));
			}
		}

		public Vector3 At(float fraction)
		{
			if (m_Lengths.Length == 1 || Length <= 0f)
			{
				return m_Points[1];
			}
			float goal = Mathf.Clamp01(fraction) * Length;
			int i = 1;
			while (i < m_Lengths.Length - 1 && m_Lengths[i] < goal)
			{
				i++;
			}
			float span = m_Lengths[i] - m_Lengths[i - 1];
			float part = span > 0f ? (goal - m_Lengths[i - 1]) / span : 0f;
			return Raw((i - 1 + part) / Steps);
		}

		Vector3 Raw(float u)
		{
			int s = Mathf.Min((int)u, m_Points.Length - 4);
			float t = u - s;
			Vector3 p0 = m_Points[s], p1 = m_Points[s + 1], p2 = m_Points[s + 2], p3 = m_Points[s + 3];
			return (p1 * 2f + (p2 - p0) * t + (p0 * 2f - p1 * 5f + p2 * 4f - p3) * (t * t) + (p1 * 3f - p0 - p2 * 3f + p3) * (t * t * t)) * 0.5f;
		}
	}
}
