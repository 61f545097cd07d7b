// Stand-in for Code Stage Anti-Cheat Toolkit (ObscuredTypes): plain values, ObscuredPrefs stores through PlayerPrefs under the same keys.
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public static class ObscuredPrefs
	{
		public static int GetInt(string key, int defaultValue = 0) { return PlayerPrefs.GetInt(key, defaultValue); }
		public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
		public static string GetString(string key, string defaultValue = "") { return PlayerPrefs.GetString(key, defaultValue); }
		public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }
		public static void DeleteAll() { PlayerPrefs.DeleteAll(); }
	}

	// Behaves as an int: implicit conversions both ways give int arithmetic and comparisons.
	public struct ObscuredInt
	{
		int value;
		public static implicit operator ObscuredInt(int v) { return new ObscuredInt { value = v }; }
		public static implicit operator int(ObscuredInt v) { return v.value; }
		public override string ToString() { return value.ToString(); }
	}
}
