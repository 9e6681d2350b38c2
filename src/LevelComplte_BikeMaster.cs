/*
 * Open activates the page's object; its components awake only if the parent is active.
 */
using UnityEngine;

public class LevelComplte_BikeMaster : MonoBehaviour
{
    public void Open()
    {
        gameObject.SetActive(true);
    }
}
