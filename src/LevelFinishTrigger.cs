using UnityEngine;

/// <summary>
/// The finish line inside each level: the bike riding into it completes the level here.
/// </summary>
public class LevelFinishTrigger : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D cc)
    {
        if (cc.CompareTag("BikeObj"))
            GameController.NotifyLevelComplete(transform.position);
    }
}
