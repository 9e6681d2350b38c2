/*
 * Fail page actions: home goes through GameController, and replay reloads 1GamePlay by name.
 */
using UnityEngine;

public class LevelFail_BikeMaster : MonoBehaviour
{
    public void GoHome()
    {
        GameController.Instance.GoHome();
    }

    public void Replay()
    {
        loading.LoadTheLevel("1GamePlay");
    }
}
