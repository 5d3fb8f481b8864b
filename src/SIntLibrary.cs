/*
 * Holds an int, a float or an enum value in memory only as its uint form XORed with a random key,
 * never as the plain value. The key is replaced on every write. Each value passes through
 * SecurityHelper.converter, which is shared static state. Reading undoes the XOR with the current
 * key.
 */
using System;
using UnityEngine;

public class SInt : IComparable<SInt>
{
	private static readonly System.Random _random = new System.Random();
	private uint _key;
	private uint _value;

	public SInt()
	{
		// This key is replaced straight away by the Value setter.
		_key = (uint)_random.Next(100000, 999999);
		Value = 0;
	}
	
	public SInt(int startValue)
	{
		_key = (uint)_random.Next(100000, 999999);
		Value = startValue;
	}

	public int Value
	{
		get
		{
			// XOR with the same key undoes the masking applied in the setter.
			SecurityHelper.converter.@uint = _value ^ _key;
			return SecurityHelper.converter.@int;
		}
		
		set
		{
			SecurityHelper.converter.@int = value;
			// A new key on every write means the stored bits change even when the same value is
			// written again.
			_key = (uint)_random.Next(100000, 999999);
			_value = SecurityHelper.converter.@uint ^ _key;
		}
	}
	
	public string ToDebugString()
	{
		return "value = " + Value + ", stored value = " + _value + ", key = " + _key;
	}

	public int CompareTo(SInt other)
	{
		// The difference is clamped to its sign. For example, 7 vs 3 gives 4, which becomes 1.
		return Mathf.Clamp(Value - other.Value, -1, 1);
	}
	
	public override string ToString()
	{
		return Value.ToString().Trim();
	}
	
	public string ToString(string format)
	{
		return Value.ToString(format);
	}
}

public class SFloat : IComparable<SFloat>
{
	private static readonly System.Random _random = new System.Random();
	private uint _key;
	private uint _value;
	
	public SFloat()
	{
		_key = (uint)_random.Next(100000, 999999);
		Value = 0f;
	}
	
	public SFloat(float startValue)
	{
		_key = (uint)_random.Next(100000, 999999);
		Value = startValue;
	}
	
	public float Value
	{
		get
		{
			SecurityHelper.converter.@uint = _value ^ _key;
			return SecurityHelper.converter.@float;
		}
		
		set
		{
			SecurityHelper.converter.@float = value;
			_key = (uint)_random.Next(100000, 999999);
			_value = SecurityHelper.converter.@uint ^ _key;
		}
	}
	
	public string ToDebugString()
	{
		return "value = " + Value + ", stored value = " + _value + ", key = " + _key;
	}
	
	public int CompareTo(SFloat other)
	{
		// Values within 1e-5 of each other count as equal. For example, 1.000001 and 1.000004
		// compare as 0.
		if (Math.Abs(Value - other.Value) > 1e-5f)
			return Value > other.Value ? 1 : -1;

		return 0;
	}

	public override string ToString()
	{
		return Value.ToString().Trim();
	}
	
	public string ToString(string format)
	{
		return Value.ToString(format);
	}
}

/// <summary>
/// T must box to something that unboxes as int, such as an enum whose underlying type is int. The
/// setter and getter cast through object to and from int.
/// </summary>
public class SEnum<T> where T : struct
{
	private static readonly System.Random _random = new System.Random();
	private uint _key;
	private uint _value;
	
	public SEnum()
	{
		_key = (uint)_random.Next(100000, 999999);
		Value = new T();
	}
	
	public SEnum(T startValue)
	{
		_key = (uint)_random.Next(100000, 999999);
		Value = startValue;
	}
	
	public T Value
	{
		get
		{
			SecurityHelper.converter.@uint = _value ^ _key;
			return (T) (object) SecurityHelper.converter.@int;
		}
		
		set
		{
			SecurityHelper.converter.@int = (int) (object) value;
			_key = (uint)_random.Next(100000, 999999);
			_value = SecurityHelper.converter.@uint ^ _key;
		}
	}
	
	public string ToDebugString()
	{
		return "value = " + Value + ", stored value = " + _value + ", key = " + _key;
	}
	
	public override string ToString()
	{
		return Value.ToString().Trim();
	}
}
