// Stand-in for NGUI's BetterList<T>: a growable array with a public size.
using System;
using System.Collections;
using System.Collections.Generic;

public class BetterList<T> : IEnumerable<T> {
	/// <summary>
	/// NGUI's list allocates its buffer on the first Add, with room for 32; this one starts with
	/// room for 8.
	/// </summary>
	T[] buffer = new T[8];
	public int size;

	public T this[int i] {
		get { return buffer[i]; }
		set { buffer[i] = value; }
	}

	public void Add(T item){
		if(size == buffer.Length)
			Array.Resize(ref buffer, size * 2);
		buffer[size++] = item;
	}

	public bool Remove(T item){
		int i = Array.IndexOf(buffer, item, 0, size);
		if(i < 0)
			return false;
		Array.Copy(buffer, i + 1, buffer, i, size - i - 1);
		buffer[--size] = default(T);
		return true;
	}

	public void Clear(){
		Array.Clear(buffer, 0, size);
		size = 0;
	}

	public IEnumerator<T> GetEnumerator(){
		for(int i = 0; i < size; i++)
			yield return buffer[i];
	}

	IEnumerator IEnumerable.GetEnumerator(){
		return GetEnumerator();
	}
}
