using UnityEngine;

/// <summary>
/// PlayerPrefs with bools: a true bool is a key that exists, a false one is no key.
/// </summary>
public static class PlayerPrefsExtended
{
   public static bool HasKey(string key)
   {
      return PlayerPrefs.HasKey(key);
   }

   public static string GetString(string key)
   {
      return PlayerPrefs.GetString(key);
   }

   public static void SetString(string key, string value)
   {
      PlayerPrefs.SetString(key, value);
   }

   public static int GetInt(string key)
   {
      return PlayerPrefs.GetInt(key);
   }

   public static void SetInt(string key, int value)
   {
      PlayerPrefs.SetInt(key, value);
   }

   public static void SetBool(string key, bool value)
   {
      if (value)
         PlayerPrefs.SetInt(key, 1);
      else
         PlayerPrefs.DeleteKey(key);
   }
}
