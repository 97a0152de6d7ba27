/*
 * A mutable generic pair of a key and a value, both set by the constructor or the properties.
 */
using UnityEngine;

public class PMPair<T, K> {

	private T key;
	public T Key
	{
		get { return key; }
		set{ key = value; }
	}	

	private K value;
	public K Value
	{
		get { return value; }
		set{ this.value = value; }
	}	

	public PMPair(T key, K value)
	{
		this.key = key;
		this.value = value;
	}
}
