using UnityEngine;

/// <summary>
/// The highway scene's settings, read by PlayerHandler when a highway run starts.
/// </summary>
public class HighwayHandler : MonoBehaviour {

	private static HighwayHandler _Instance;
	public static HighwayHandler Instance {
		get {
			// Looked up lazily; stays null if no HighwayHandler is in the scene.
			if (_Instance == null) {
				_Instance = FindObjectOfType<HighwayHandler>();
			}
			return _Instance;
		}
	}

	public AudioClip[] nearMissClips;
	public LayerMask trafficCarsLayer;
}
