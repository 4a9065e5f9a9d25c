/*
 * A fixed-size pool of GameObjects, created up front through a caller-supplied instantiate
 * delegate and each paired with its Type component. Create must be called before any other member,
 * since they all read the array it builds. Pop walks the slots round-robin and prefers inactive
 * objects. Callers free an object again by deactivating it.
 */
using UnityEngine;
using System;

public class BCR_TPS_ObjectPool<Type>
	where Type : UnityEngine.Component
{
	private class PoolObject
	{
		public GameObject go;
		public Type component;
	}
	private PoolObject[] m_pool;

	private int m_nextPopObjectIndex;

	public delegate UnityEngine.Object InstantiateDelegate(UnityEngine.Object a_original);

	public void Create(GameObject a_asset, int a_capacity)
	{
		Create(a_asset, a_capacity, true);
	}
	public void Create(GameObject a_asset, int a_capacity, bool a_isActive)
	{
		Create(UnityEngine.Object.Instantiate, a_asset, a_capacity, a_isActive);
	}
	public void Create(InstantiateDelegate a_delegate, UnityEngine.Object a_original, int a_capacity)
	{
		Create(a_delegate, a_original, a_capacity, true);
	}
	public void Create(InstantiateDelegate a_delegate, UnityEngine.Object a_original, int a_capacity, bool a_isActive)
	{
		m_pool = new PoolObject[a_capacity];
		for(int i = 0; i < a_capacity; i++)
		{
			m_pool[i] = new PoolObject();
			// The cast yields null if the delegate returns something other than a GameObject.
			m_pool[i].go = a_delegate(a_original) as GameObject;
			m_pool[i].component = m_pool[i].go.GetComponent<Type>();
			m_pool[i].go.SetActive(a_isActive);
		}
	}
	private PoolObject _Pop()
	{
		int popIndex = -1;
		for(int count = 0; count < m_pool.Length; count++)
		{
			// The scan starts at the slot after the last pop and wraps around; for example, with
			// capacity 4 and next 3, it checks slots 3, 0, 1 and 2.
			int index = (m_nextPopObjectIndex + count) % m_pool.Length;
			PoolObject poolObject = m_pool[index];
			if(!poolObject.go.gameObject.activeSelf)
			{
				popIndex = index;
				break;
			}
		}

		if(popIndex == -1)
			popIndex = m_nextPopObjectIndex;

		m_nextPopObjectIndex = (popIndex + 1) % m_pool.Length;

		return m_pool[popIndex];
	}

	// プールからゲームオブジェクトを1つ取り出す
	public GameObject Pop()
	{
		return _Pop().go;
	}

	public Type PopComponent()
	{
		return _Pop().component;
	}

	public GameObject GetGameObject(int a_index)
	{
		return m_pool[a_index].go;
	}
	public Type GetComponent(int a_index)
	{
		return m_pool[a_index].component;
	}

	public int Count { get { return m_pool.Length; } }

	// プールのゲームオブジェクトの親を設定する（ローカルTransformを保持）
	public void SetParent(Transform a_parent)
	{
		for(int i = 0; i < m_pool.Length; i++)
		{
			m_pool[i].go.transform.SetParentKeepLocalTransform(a_parent);
		}
	}

	public override string ToString()
	{
		string text = "next : " + m_nextPopObjectIndex + "\n";
		for(int i = 0; i < m_pool.Length; i++)
		{
			text += m_pool[i].go.name + " = " + m_pool[i].go.activeSelf + "\n";
		}
		return text;
	}
}
