/*
 * Sits on level prefabs and holds that level's bike start Transform.
 */
using UnityEngine;

public class Levelhandler : MonoBehaviour
{
	public Transform BikeStartPos;

	private void Start()
	{
	}

	private void Update()
	{
	}
}
