using UnityEngine;

/// <summary>
/// Keeps the highway's traffic cars ahead of the player: a car that falls behind jumps ahead by
/// the pool's length, keeping its lane.
/// </summary>
public class TrafficPooling : MonoBehaviour {

	private static TrafficPooling _Instance;
	public static TrafficPooling Instance {
		get {
			// Looked up lazily; stays null if no TrafficPooling is in the scene.
			if (_Instance == null) {
				_Instance = FindObjectOfType<TrafficPooling>();
			}
			return _Instance;
		}
	}

	public Transform player;

	public Transform[] trafficCars;
	public float distance = 20f;
	public float length = 320f;

	//OnDemand: spreads the cars evenly over the pool's length ahead of the player.
	public void Initializing()
	{
		for (int i = 0; i < trafficCars.Length; i++)
			trafficCars[i].position = new Vector3(trafficCars[i].position.x, trafficCars[i].position.y, player.position.z + length * (i + 1) / trafficCars.Length);
	}

	void Update()
	{
		for (int i = 0; i < trafficCars.Length; i++)
		{
			if (player.position.z - trafficCars[i].position.z > distance)
				trafficCars[i].position = new Vector3(trafficCars[i].position.x, trafficCars[i].position.y, trafficCars[i].position.z + length);
		}
	}
}
