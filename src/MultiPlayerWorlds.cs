/*
 * Pairs a level object with a skybox material as one serialized entry.
 */
using UnityEngine;

[System.Serializable]
public class MultiPlayerWorlds
{
    public GameObject Level;
    public Material SkyBox;
}
