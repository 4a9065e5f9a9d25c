// Stand-ins for NGUI's input and list widgets (Tasharen's NGUI asset, not served): UIInput keeps its value, UIProgressBar/
// UISlider/UIScrollBar keep their value and run onChange, UICenterOnChild centers a child, UIWrapContent keeps state.
using System.Collections.Generic;
using UnityEngine;

public partial class UIInput : MonoBehaviour
{
	[SerializeField] private string mValue = string.Empty;
	public UILabel label;
	public bool isSelected;

	public string value
	{
		get { return mValue; }
		set { mValue = value ?? string.Empty; if (label != null) label.text = mValue; }
	}
}

public partial class UIProgressBar : MonoBehaviour
{
	public static UIProgressBar current;

	[SerializeField] protected float mValue = 1f;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mValue == v) return;
			mValue = v;
			UIProgressBar before = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = before;
		}
	}
}

public partial class UISlider : UIProgressBar
{
	public float sliderValue { get { return value; } set { this.value = value; } }
}

public partial class UIScrollBar : UISlider
{
}

public partial class UICenterOnChild : MonoBehaviour
{
	private GameObject mCenteredObject;

	public GameObject centeredObject { get { return mCenteredObject; } }

	/// <summary>Moves the parent so that the child sits at the center.</summary>
	public void CenterOn(Transform target)
	{
		mCenteredObject = target.gameObject;
		transform.localPosition = -target.localPosition;
	}
}

public partial class UIWrapContent : MonoBehaviour
{
}

public partial class TypewriterEffect : MonoBehaviour
{
}

public partial class SpringPosition : MonoBehaviour
{
}
