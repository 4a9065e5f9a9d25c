// Stand-in for NGUI's BetterList<T> (Tasharen's NGUI asset, not served): a real list with its buffer and size open.
using System.Collections;
using System.Collections.Generic;

public partial class BetterList<T> : IEnumerable<T>
{
	public T[] buffer = new T[0];
	public int size = 0;

	public T this[int i]
	{
		get { return buffer[i]; }
		set { buffer[i] = value; }
	}

	public void Add(T item)
	{
		if (size == buffer.Length) System.Array.Resize(ref buffer, size == 0 ? 8 : size * 2);
		buffer[size++] = item;
	}

	public void Clear() { size = 0; }

	public IEnumerator<T> GetEnumerator()
	{
		for (int i = 0; i < size; i++) yield return buffer[i];
	}

	IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
}
