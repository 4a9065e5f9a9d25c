// Stand-in for iTween (Pixelplacement's tween asset, not served): MoveTo/MoveFrom really move the object's position over time in Update and send the "oncomplete" message at the end.
using System.Collections;
using UnityEngine;

public partial class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeOutQuint,
		easeOutExpo,
	}

	private Vector3 m_From;
	private Vector3 m_To;
	private bool m_IsLocal;
	private float m_Time;
	private float m_Elapsed;
	private EaseType m_EaseType;
	private string m_OnComplete;
	private GameObject m_OnCompleteTarget;

	/// <summary>Moves the object from where it is to the position that the arguments name ("x", "y", "z").</summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, false);
	}

	/// <summary>Puts the object at the position that the arguments name and moves it back to where it was.</summary>
	public static void MoveFrom(GameObject target, Hashtable args)
	{
		Launch(target, args, true);
	}

	private static void Launch(GameObject target, Hashtable args, bool from)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.m_IsLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
		tween.m_Time = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
		tween.m_EaseType = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutExpo;
		tween.m_OnComplete = args.ContainsKey("oncomplete") ? (string)args["oncomplete"] : null;
		tween.m_OnCompleteTarget = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : target;

		Vector3 current = tween.m_IsLocal ? target.transform.localPosition : target.transform.position;
		Vector3 named = current;
		if (args.ContainsKey("x")) named.x = System.Convert.ToSingle(args["x"]);
		if (args.ContainsKey("y")) named.y = System.Convert.ToSingle(args["y"]);
		if (args.ContainsKey("z")) named.z = System.Convert.ToSingle(args["z"]);

		tween.m_From = from ? named : current;
		tween.m_To = from ? current : named;
		tween.SetPosition(tween.m_From);
	}

	private void Update()
	{
		m_Elapsed += Time.deltaTime;
		float t = m_Time > 0f ? Mathf.Clamp01(m_Elapsed / m_Time) : 1f;
		SetPosition(Vector3.Lerp(m_From, m_To, Ease(t)));
		if (t < 1f) return;

		if (!string.IsNullOrEmpty(m_OnComplete) && m_OnCompleteTarget != null)
		{
			m_OnCompleteTarget.SendMessage(m_OnComplete, null, SendMessageOptions.DontRequireReceiver);
		}
		Destroy(this);
	}

	private void SetPosition(Vector3 position)
	{
		if (m_IsLocal) transform.localPosition = position;
		else transform.position = position;
	}

	private float Ease(float t)
	{
		switch (m_EaseType)
		{
		case EaseType.easeOutQuint: return 1f - Mathf.Pow(1f - t, 5f);
		default: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
		}
	}
}
