/*
 * On the first trigger entry by a collider tagged "BikeObj", tweens ObjToMove by Xamount and
 * Yamount from its current position, then ignores later entries.
 */
using UnityEngine;

public class MoveOtherObject : MonoBehaviour {

	public GameObject ObjToMove;
	public float Xamount;
	public float Yamount;
	public int _delay;
	bool colOnce = true;
	public float timerr = 0.3f;

	void Start () {
	}

	void OnTriggerEnter2D(Collider2D cc){
		if (colOnce == true) {
			print ("move once");
			if (cc.CompareTag ("BikeObj")) {
				
				iTween.MoveTo (ObjToMove.gameObject, iTween.Hash ("x",ObjToMove.transform.position.x + Xamount, "y", ObjToMove.transform.position.y + Yamount, "time", timerr, "delay", _delay, "easetype", "easeInQuad"));
				// The flag is cleared only after a match, so untagged colliders never use up the
				// single move.
				colOnce = false;
			}
		}
	}
}
