/*
 * Adds to the saved coin count; a key never saved counts as 0.
 */
using UnityEngine;

public static class StoreManager
{
    public const string coins = "coins";

    public static void AddCoins(int amount, bool showEffect)
    {
        PlayerPrefs.SetInt(coins, PlayerPrefs.GetInt(coins, 0) + amount);
    }
}
