using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

/// <summary>
/// Runs the arena level: spawns AI cars, runs the intro countdown, hands over control, and reports
/// the win.
/// </summary>
public class ArenaHandler : MonoBehaviour
{

	internal GameObject playerCar;
	public GameObject[] aiCar;
	public Transform[] aiSpawn;

	private int diedAICars;
	public Text[] AIBoardLabels;

	public Camera introCamera;
	public Camera gameplayCamera;
	internal AINameTag[] nametags;

    public int countDownTimer=5;

    public GameObject controllerHUD;

    List<GameObject> allAiCars = new List<GameObject>();

    void Awake()
    {        
        // The gameplay camera sits under the MainCamera-tagged object and is disabled here so the
        // intro camera renders first.
        gameplayCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponentInChildren<Camera>();
        gameplayCamera.gameObject.SetActive(false);
    }

	void Start ()
	{
		// The spawner's Awake has already spawned the player's truck.
		playerCar = GameObject.FindGameObjectWithTag("Player");
		SpawnAI();
		StartCoroutine("CountDown");
	}

	/// <summary>
	/// Needs playerCar set, with aiSpawn and AIBoardLabels at least as long as aiCar. It must run
	/// before CountDown's wait ends, because that fills nametags.
	/// </summary>
	public void SpawnAI ()//when level starts, this function will spawn ai vehicles on their spawn points
	{
		//shuffle spawn points array
		reshuffle(aiSpawn);

		//disable player controller for intro camera
		playerCar.SendMessage("DisableController");
		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<VehicleCamera>().enabled=false;

		//spawn points for setting AI's random waypoint
		List<Transform> spawnPoints= new List<Transform>();
		// Candidates are the player plus every AI; each car draws from all of them but itself.
		spawnPoints.Add(playerCar.transform);
		
		//loop uses this variable to store spawned obj.
		var go = playerCar;
		
		for (int i = 0; i < aiCar.Length; i++)//spawnning ai cars with random waypoints
		{
			//instantiate ai by ai[i] on aiSpawn[i] position and rotation 
			go = (GameObject) Instantiate(aiCar[i], aiSpawn[i].transform.position, aiSpawn[i].transform.rotation); 
			go.GetComponent<SAICSmartAICar>().canControl=false;
			
			//setting miniboard texts
			AIBoardLabels[i].text=go.GetComponent<SAICSmartAICar>().AIName;
			go.GetComponent<SAICSmartAICar>().AIIndex=i;

			//add  aı car transform to spawmpoints
			spawnPoints.Add(go.transform);
            allAiCars.Add(go);
		}

		// Runs after all cars exist, so a car can target one spawned after it.
		for (int i = 0; i < aiCar.Length; i++)//setting last spawned gameobj waypoint
		{
			int r = Random.Range(0, spawnPoints.Count - 1);//its own entry, i + 1, is skipped
			allAiCars[i].GetComponent<SAICSmartAICar>().waypoint=spawnPoints[r <= i ? r : r + 1];
		}




		nametags = FindObjectsOfType<AINameTag>();
		foreach(AINameTag tag in nametags)
		{
			tag.cam= introCamera.transform;
		}
	}

	/// <summary>
	/// In-place Fisher–Yates shuffle. The integer Random.Range excludes its upper bound, so r is in
	/// i..Length-1.
	/// </summary>
	void reshuffle(Transform[] trans)
	{
		for (var i = 0; i < trans.Length; i++ )//reshuffle algorithm
		{
			var tmp = trans[i];
			var r = Random.Range(i, trans.Length);
			trans[i] = trans[r];
			trans[r] = tmp;
		}
	}

	void Update ()
	{

	}

	IEnumerator CountDown ()
	{
        yield return new WaitForEndOfFrame();
        controllerHUD.SetActive(false);
        yield return new WaitForSeconds(countDownTimer);

        introCamera.gameObject.SetActive(false);
		gameplayCamera.gameObject.SetActive(true);

		foreach(AINameTag tag in nametags)
		{
			tag.cam= gameplayCamera.transform;
		}

        foreach(GameObject ai in allAiCars)
        {
            ai.GetComponent<SAICSmartAICar>().canControl=true;
        }

		playerCar.SendMessage("EnableController");
		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<VehicleCamera>().enabled=true;

		introCamera.gameObject.SetActive(false);


		controllerHUD.SetActive(true);

	}

	void LevelProgress()
	{
		diedAICars++;

		// Every destroyed car must report exactly once. The win fires only when the count equals
		// aiCar.Length.
		if(diedAICars==aiCar.Length)
		{
			playerCar.SendMessage("GameWin");
		}
	}

    /// <summary>
    /// Same handover as the end of CountDown. That coroutine is not stopped and repeats these steps
    /// when its wait ends.
    /// </summary>
    public void SkipIntro()
    {
        introCamera.gameObject.SetActive(false);
        gameplayCamera.gameObject.SetActive(true);

        foreach (AINameTag tag in nametags)
        {
            tag.cam = gameplayCamera.transform;
        }

        foreach (GameObject ai in allAiCars)
        {
            ai.GetComponent<SAICSmartAICar>().canControl = true;
        }

        playerCar.SendMessage("EnableController");
        GameObject.FindGameObjectWithTag("MainCamera").GetComponent<VehicleCamera>().enabled = true;
        controllerHUD.SetActive(true);
    }

}
