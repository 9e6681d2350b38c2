/*
 * When this object's collider is clicked, logs its name and loads the 1GamePlay level.
 */
using UnityEngine;

public class OnMouseDownTest : MonoBehaviour
{

    void OnMouseDown()
    {
        Debug.Log("----= " + gameObject.name);
        loading.LoadTheLevel("1GamePlay");
    }
}
