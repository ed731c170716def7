using UnityEngine;

/// <summary>
/// Each truck's chase camera settings, read by SceneVehicleSpawner in free roam.
/// </summary>
public class VehicleCameraConfig : MonoBehaviour {

	public float distance = 8f;
	public float height = 3f;
	public bool reverseCam = true;
}
