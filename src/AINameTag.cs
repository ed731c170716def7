using UnityEngine;

/// <summary>
/// An AI car's name tag; it turns to face cam, which ArenaHandler points at the active camera.
/// </summary>
public class AINameTag : MonoBehaviour {

	public Transform cam;

	void LateUpdate () {
		if (cam)
			transform.LookAt(cam);
	}
}
