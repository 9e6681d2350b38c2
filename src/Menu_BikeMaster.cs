/*
 * Static multiplayer flag, false unless set, as Host does from multi=1.
 */
using UnityEngine;

public class Menu_BikeMaster : MonoBehaviour
{
    public static bool IsMultiPlayer;
}
