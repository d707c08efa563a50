// NGUI stand-in: NGUI's list that keeps its buffer when cleared.
using System;

public class BetterList<T>
{
	private T[] buffer = new T[8];

	public int size;

	public T this[int i]
	{
		get { return this.buffer[i]; }
		set { this.buffer[i] = value; }
	}

	public void Add(T item)
	{
		if (this.size == this.buffer.Length)
		{
			Array.Resize(ref this.buffer, this.buffer.Length * 2);
		}
		this.buffer[this.size++] = item;
	}

	public void Clear()
	{
		Array.Clear(this.buffer, 0, this.size);
		this.size = 0;
	}
}
