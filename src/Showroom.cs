/*
 * Spawns one preview vehicle at spawnTransform and cycles through the prefabs VehicleList loads,
 * replacing any object tagged Player with the chosen one. Update keeps highwayMode in step with
 * the saved scene name and advances a timer. Index changes wait for half a second on that timer,
 * spawn the new car, then reset the timer.
 */
using UnityEngine;

public class Showroom : MonoBehaviour {

	private static Showroom _Instance;

	public static Showroom Instance
	{
		get
		{
			if(_Instance == null)
			{
				_Instance = FindObjectOfType(typeof(Showroom)) as Showroom;
			}
			return _Instance;
		}
	}


	internal GameObject[] playerCars;
	internal int carIndex;

	public Transform spawnTransform;
	public bool highwayMode;

	private GameObject currentCar;

	private float coolDownTime;


	// Use this for initialization
	void Start () {
		playerCars = new GameObject[VehicleList.Instance.playerCars.Length];
		playerCars = VehicleList.Instance.playerCars;
		// Picks up a car already in the scene so that the first SpawnCar can replace it.
		currentCar = GameObject.FindGameObjectWithTag("Player");
		carIndex = 0;
	}
	
	// Update is called once per frame
	void Update () {

		if(PlayerPrefs.GetString("SceneIndex") == "Town_Highway" || PlayerPrefs.GetString("SceneIndex") == "Town_Highway_Night")
		{
			highwayMode = true;
		}
		else 
		{
			highwayMode = false;
		}


		// Counts time since the last index change; SpawnCar reads this timer, but only the two
		// index methods reset it.
		coolDownTime += Time.deltaTime;
	}

	public void SpawnCar()
	{
		if(coolDownTime >= 0.5f)
		{
			currentCar = GameObject.FindGameObjectWithTag("Player");
			if(currentCar)
			{
				Destroy(currentCar); 
			}
			currentCar = Instantiate(playerCars[carIndex], spawnTransform.position, spawnTransform.rotation) as GameObject;
			currentCar.SendMessage("DisableController");
		}
	}

	public void positiveCarIndex()
	{
		if(coolDownTime >= 0.5f)
		{
			if(carIndex < playerCars.Length - 1) 
			{
				carIndex++;
			} 
			else 
			{
				carIndex = 0;
			}
			
			SpawnCar();
			coolDownTime = 0f;
		}
	}

	public void negativeCarIndex()
	{
		if(coolDownTime >= 0.5f)
		{
			if(carIndex > 0)
			{
				carIndex--;
			} 
			else 
			{
				// Wraps around, so with nine prefabs, stepping back from index 0 lands on index 8.
				carIndex = playerCars.Length - 1;
			}
			
			SpawnCar();
			coolDownTime = 0f;
		}
	}
}
