/*
 * Wraps Unity's PlayerPrefs in one static class; bools are kept in the int store, and the string
 * and int calls pass straight through.
 */
using UnityEngine;

namespace ThirdParty
{
    /// <summary>
    /// PlayerPrefs with bool support; a bool is stored as the int 1 or 0.
    /// </summary>
    public static class UPlayerPrefs
    {
        public static bool GetBool(string InKey, bool InDefault = false)
        {
            // Any stored int other than 0 reads as true, so 1 and -5 both give true; a missing key
            // yields the default, mapped to 1 or 0.
            return PlayerPrefs.GetInt(InKey, InDefault ? 1 : 0) != 0;
        }

        public static void SetBool(string InKey, bool InValue)
        {
            PlayerPrefs.SetInt(InKey, InValue ? 1 : 0);
        }

        public static string GetString(string InKey, string InDefault)
        {
            return PlayerPrefs.GetString(InKey, InDefault);
        }

        public static void SetString(string InKey, string InValue)
        {
            PlayerPrefs.SetString(InKey, InValue);
        }

        public static int GetInt(string InKey, int InDefault)
        {
            return PlayerPrefs.GetInt(InKey, InDefault);
        }

        public static void SetInt(string InKey, int InValue)
        {
            PlayerPrefs.SetInt(InKey, InValue);
        }
    }
}
