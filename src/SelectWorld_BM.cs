/*
 * Static chosen world, 1 by default; Host sets it from world=.
 */
using UnityEngine;

public class SelectWorld_BM : MonoBehaviour
{
    public static int selectedWorld = 1;
}
