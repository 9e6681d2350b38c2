/*
 * Spawns the level for the selected world when the scene loads. Awake stores itself as Instance
 * and turns off both Level_obj entries. It then uses SelectWorld_BM.selectedWorld to instantiate
 * from levels, levels_w2 or one of the first three MultiPlayerWorldList packages, sets the skybox
 * and enables one Level_obj. In multiplayer, Start then reads the spawned level's
 * LevelFinishTrigger to set the race distance on BikeUpgrade.
 */
using UnityEngine;

public class LevelsManager : MonoBehaviour
{
	/// <summary>
	/// Static, so it keeps its value between scenes; it is used directly as the array index.
	/// </summary>
	public static int levelToLoad = 1;

	public GameObject[] Level_obj;

	public Material[] WorldSky;

	public GameObject[] levels;

	public GameObject[] levels_w2;

	public GameObject[] MultiPlayerLevels;

	public MultiPlayerWorlds[] MultiPlayerWorldLevels;

	public MultiPlayerPackage[] MultiPlayerWorldList;

	public static LevelsManager Instance;

	public Levelhandler currentLvlObj;

	public int LevelNum = -1;

	private GameObject gob;

	private void OnDisable()
	{
		Debug.Log("hello---------------");
	}

	private void Awake()
	{
		Instance = this;
		print("GOT NO: a d " + RenderSettings.ambientSkyColor);
		Level_obj[0].SetActive(false);
		Level_obj[1].SetActive(false);
		Debug.Log("--- " + SelectWorld_BM.selectedWorld);
		// A value outside 1 to 5 spawns nothing, leaving gob unset and both Level_obj entries off.
		switch (SelectWorld_BM.selectedWorld)
		{
		case 1:
			print(levels.Length + " GOT NO:  " + levelToLoad);
			print("SC:a " + levels[levelToLoad]);
			gob = Instantiate(levels[levelToLoad]);
			currentLvlObj = gob.GetComponent<Levelhandler>();
			RenderSettings.skybox = WorldSky[0];
			RenderSettings.fog = false;
			Level_obj[0].SetActive(true);
			RenderSettings.ambientSkyColor = new Vector4(0.735f, 0.664f, 0.535f, 1f);
			break;
		case 2:
			print("GOT NO:" + levelToLoad);
			print("SC:b " + levels_w2[levelToLoad]);
			gob = Instantiate(levels_w2[levelToLoad]);
			RenderSettings.skybox = WorldSky[1];
			Level_obj[1].SetActive(true);
			break;
		case 3:
			// Worlds 3, 4 and 5 map to MultiPlayerWorldList entries 0, 1 and 2, and each level
			// supplies its own skybox.
			gob = Instantiate(MultiPlayerWorldList[0].Levels[levelToLoad].Level);
			RenderSettings.skybox = MultiPlayerWorldList[0].Levels[levelToLoad].SkyBox;
			Level_obj[0].SetActive(true);
			RenderSettings.fog = false;
			RenderSettings.ambientSkyColor = new Vector4(0.976f, 0.89f, 0.725f, 1f);
			break;
		case 4:
			gob = Instantiate(MultiPlayerWorldList[1].Levels[levelToLoad].Level);
			RenderSettings.skybox = MultiPlayerWorldList[1].Levels[levelToLoad].SkyBox;
			Level_obj[0].SetActive(true);
			RenderSettings.fog = false;
			RenderSettings.ambientSkyColor = new Vector4(0.976f, 0.89f, 0.725f, 1f);
			break;
		case 5:
			gob = Instantiate(MultiPlayerWorldList[2].Levels[levelToLoad].Level);
			RenderSettings.skybox = MultiPlayerWorldList[2].Levels[levelToLoad].SkyBox;
			Level_obj[0].SetActive(true);
			RenderSettings.fog = false;
			RenderSettings.ambientSkyColor = new Vector4(0.976f, 0.89f, 0.725f, 1f);
			break;
		}
	}

	private void Start()
	{
		if (Menu_BikeMaster.IsMultiPlayer)
		{
			BikeUpgrade.Instance.FinalPosition = gob.GetComponentInChildren<LevelFinishTrigger>().transform.position;
			// Only the x gap counts, so a start at x 10 and a finish at x 250 give 240.
			BikeUpgrade.Instance.distance = Mathf.Abs(BikeUpgrade.Instance.StartPosition.x - BikeUpgrade.Instance.FinalPosition.x);
			Debug.Log(" multiplayer Distance is " + BikeUpgrade.Instance.distance);
		}
	}

	public static string GetThemeFrmLvl(int lvl)
	{
		return string.Empty;
	}
}
