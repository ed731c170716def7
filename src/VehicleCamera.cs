using UnityEngine;

/// <summary>
/// The chase camera on the MainCamera rig: follows playerCar from behind at distance and height.
/// </summary>
public class VehicleCamera : MonoBehaviour {

	public Transform playerCar;
	public float distance = 8f;
	public float height = 3f;
	public bool reverseCam;

	void LateUpdate () {
		if (!playerCar)
			return;

		// With reverseCam, backing up moves the camera in front of the car, looking back at it.
		float side = -1f;
		if (reverseCam && Vector3.Dot(playerCar.GetComponent<Rigidbody>().velocity, playerCar.forward) < 0)
			side = 1f;

		transform.position = playerCar.position + playerCar.forward * (distance * side) + Vector3.up * height;
		transform.LookAt(playerCar);
	}
}
