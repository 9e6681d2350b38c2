/*
 * Shows the level-fail panel. On enable it hides the background, pops in the three buttons with
 * staggered elastic scale tweens, runs the ad actions for the fail page, plays a sound and hides
 * the pause button. Once retryReady is set, a left click is raycast from targetCamera, and the hit
 * collider's name picks home, replay or the buy call.
 */
using UnityEngine;

public class Levelfail : MonoBehaviour
{
	private RaycastHit hit;

	public GameObject Titleobj;

	public GameObject Home;

	public GameObject Replay;

	public GameObject Moregames;

	public GameObject Bg;

	public Camera targetCamera;

	public LevelFail_BikeMaster levelFail_BMRef;

	public GameObject pauseBtn;

	public bool retryReady;

	private void OnEnable()
	{
		Bg.SetActive(false);
		// ScaleFrom grows each button from zero to its current scale; delays of 0, 0.25 and 0.45 s
		// bring Home, Moregames and Replay in one after another.
		iTween.ScaleFrom(Home, iTween.Hash("x", 0, "y", 0, "time", 0.35, "easetype", "easeoutelastic"));
		iTween.ScaleFrom(Moregames, iTween.Hash("x", 0, "y", 0, "time", 0.35, "delay", 0.25, "easetype", "easeoutelastic"));
		iTween.ScaleFrom(Replay, iTween.Hash("x", 0, "y", 0, "time", 0.35, "delay", 0.45, "easetype", "easeoutelastic"));
		AdManager.instance.RunActions(AdManager.PageType.LF, LevelsManager.levelToLoad, 0);
		Invoke("Enablebg", 0.5f);
		gameObject.AddComponent<AudioSource>();
		GetComponent<AudioSource>().Play();
		pauseBtn.SetActive(false);
		// Reset on each enable so that, until MakeretryReadyTrue runs 0.5 s later, Update ignores
		// clicks on the panel.
		retryReady = false;
		Invoke("MakeretryReadyTrue", 0.5f);
	}

	private void MakeretryReadyTrue()
	{
		retryReady = true;
	}

	private void adddelay()
	{
	}

	private void Enablebg()
	{
		Bg.SetActive(true);
	}

	private void Update()
	{
		if (!retryReady)
		{
			return;
		}
		if (Input.GetMouseButtonDown(0))
		{
			Ray ray = targetCamera.ScreenPointToRay(Input.mousePosition);
			// Buttons are matched by collider name, so the objects must stay named "Home",
			// "Levelreplay" and "Moregames".
			if (Physics.Raycast(ray, out hit))
			{
				if (hit.collider.name == "Home")
				{
					Debug.Log("GO home");
					// Home and replay both set savepoint to Vector3.one before handing off to
					// levelFail_BMRef.
					GameController.savepoint = Vector3.one;
					iTween.ScaleFrom(hit.transform.gameObject, iTween.Hash("scale", hit.transform.localScale * 1.2f, "time", 0.3f));
					levelFail_BMRef.GoHome();
				}
				else if (hit.collider.name == "Levelreplay")
				{
					iTween.ScaleFrom(hit.transform.gameObject, iTween.Hash("scale", hit.transform.localScale * 1.2f, "time", 0.3f));
					GameController.savepoint = Vector3.one;
					levelFail_BMRef.Replay();
				}
				else if (hit.collider.name == "Moregames")
				{
					iTween.ScaleFrom(hit.transform.gameObject, iTween.Hash("scale", hit.transform.localScale * 1.2f, "time", 0.3f));
					AdManager.instance.BuyItem(2, true, gameObject);
				}
			}
		}
	}
}
