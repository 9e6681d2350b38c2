/*
 * Names the saved integer keys for the total score and the unlocked levels of each world, and
 * wraps PlayerPrefs reads and writes; getIntVal gives the default only for a key that was never
 * set.
 */
using UnityEngine;

namespace MyHelpers
{
    public static class PlayerPrefManager
    {
        public const string totalScore = "totalScore";
        public const string levelsUnlocked = "levelsUnlocked";
        public const string levels_Wa_Unlocked = "levels_Wa_Unlocked";
        public const string levels_Wb_Unlocked = "levels_Wb_Unlocked";

        public static int getIntVal(string key, int defaultValue)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        public static void setIntVal(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }
    }
}
