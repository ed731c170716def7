using UnityEngine;

/// <summary>
/// Keeps the highway's coins ahead of the player: a coin that falls behind jumps ahead by the
/// pool's length, and a collected one comes back there.
/// </summary>
public class CoinsPooling : MonoBehaviour {

	private static CoinsPooling _Instance;
	public static CoinsPooling Instance {
		get {
			// Looked up lazily; stays null if no CoinsPooling is in the scene.
			if (_Instance == null) {
				_Instance = FindObjectOfType<CoinsPooling>();
			}
			return _Instance;
		}
	}

	public Transform player;

	public GameObject[] coins;
	public float distance = 10f;
	public float length = 200f;

	//OnDemand: every coin is out on the road when a run starts.
	public void Initializing()
	{
		foreach (GameObject coin in coins)
			coin.SetActive(true);
	}

	void Update()
	{
		foreach (GameObject coin in coins)
		{
			if (player.position.z - coin.transform.position.z > distance)
			{
				coin.transform.position += Vector3.forward * length;
				coin.SetActive(true);
			}
		}
	}
}
