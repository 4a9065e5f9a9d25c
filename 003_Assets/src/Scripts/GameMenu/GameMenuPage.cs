/*
 * Base class for menu pages. It caches its GameObject and Transform on first access and provides
 * empty virtual hooks for subclasses. ActiveCallback runs ActiveCallbackAddProcess, so subclasses
 * add their own work by overriding that method.
 */
using UnityEngine;

public abstract class GameMenuPage : MonoBehaviour
{
	private GameObject mGo;

	private Transform mTrans;

	public string pageName = "NONE";

	public GameObject cachedGameObject
	{
		get
		{
			if (mGo == null)
			{
				mGo = base.gameObject;
			}
			return mGo;
		}
	}

	public Transform cachedTransform
	{
		get
		{
			if (mTrans == null)
			{
				mTrans = base.transform;
			}
			return mTrans;
		}
	}

	public GameMenuPage prevPage { get; set; }

	public virtual void Refresh(int param = 0)
	{
	}

	public virtual void TurnOn()
	{
	}

	public virtual void TurnOff()
	{
	}

	public void ActiveCallback()
	{
		ActiveCallbackAddProcess();
	}

	public virtual void ActiveCallbackAddProcess()
	{
	}
}
