// Stand-in for the game's ad and in-app purchase services (not rebuilt): shows no ad and prints what was asked;
// the rewarded video reports it was watched to its end; a purchase answers unpaid.
using System;
using UnityEngine;

public class AdManager : MonoBehaviour
{
    public enum PageType { LC, LF }

    public static AdManager instance;

    void Awake()
    {
        instance = this;
    }

    public void RunActions(PageType page, int level, int score) => Debug.Log($"ads: {page} page actions, level {level}, score {score}");

    public void ShowMoreGames() => Debug.Log("ads: more games");

    public void ShowRewardVideoWithCallback(Action<bool> done)
    {
        Debug.Log("ads: reward video watched to its end");
        done(true);
    }

    public void BuyItem(int item, bool consumable, GameObject caller) => Debug.Log($"store: item {item} not bought (unpaid)");
}
