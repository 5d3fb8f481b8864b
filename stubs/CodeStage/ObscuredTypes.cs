// Stand-in for CodeStage's anti-cheat obscured types and ObscuredPrefs. The values are kept as they are (the stand-in
// does not hide them in memory); ObscuredPrefs are kept through PlayerPrefs under the same keys.
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredInt
	{
		readonly int value;
		ObscuredInt(int value) { this.value = value; }
		public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
		public static implicit operator int(ObscuredInt value) { return value.value; }
		public static ObscuredInt operator ++(ObscuredInt i) { return new ObscuredInt(i.value + 1); }
		public static ObscuredInt operator --(ObscuredInt i) { return new ObscuredInt(i.value - 1); }
		public override string ToString() { return value.ToString(); }
		public string ToString(string format) { return value.ToString(format); }
		public override bool Equals(object obj) { return obj is ObscuredInt o ? o.value == value : obj is int i && i == value; }
		public override int GetHashCode() { return value.GetHashCode(); }
	}

	public struct ObscuredBool
	{
		readonly bool value;
		ObscuredBool(bool value) { this.value = value; }
		public static implicit operator ObscuredBool(bool value) { return new ObscuredBool(value); }
		public static implicit operator bool(ObscuredBool value) { return value.value; }
		public override string ToString() { return value.ToString(); }
		public override bool Equals(object obj) { return obj is ObscuredBool o ? o.value == value : obj is bool b && b == value; }
		public override int GetHashCode() { return value.GetHashCode(); }
	}

	public sealed class ObscuredString
	{
		readonly string value;
		ObscuredString(string value) { this.value = value; }
		public static implicit operator ObscuredString(string value) { return value == null ? null : new ObscuredString(value); }
		public static implicit operator string(ObscuredString value) { return value == null ? null : value.value; }
		public override string ToString() { return value; }
		public override bool Equals(object obj) { return obj is ObscuredString o ? o.value == value : obj is string s && s == value; }
		public override int GetHashCode() { return value.GetHashCode(); }
	}

	public static class ObscuredPrefs
	{
		public static bool HasKey(string key) { return PlayerPrefs.HasKey(key); }
		public static void DeleteKey(string key) { PlayerPrefs.DeleteKey(key); }
		public static int GetInt(string key, int defaultValue = 0) { return PlayerPrefs.GetInt(key, defaultValue); }
		public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
		public static bool GetBool(string key, bool defaultValue = false) { return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0; }
		public static void SetBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }
	}
}
