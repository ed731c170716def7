using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Leapfrogs a fixed set of road pieces: none are created or destroyed, they only move forward
/// along z.
/// </summary>
public class RoadPooling : MonoBehaviour {

	private static RoadPooling _Instance;
	public static RoadPooling Instance {
		get {
			// Looked up lazily; stays null if no RoadPooling is in the scene.
			if (_Instance == null) {
				_Instance = FindObjectOfType<RoadPooling>();
			}
			return _Instance;
		}
	}

	public Transform player;

	public Transform[] road;
	public float distance = 1f;
    public int poolableCount = 5;

    public int pooledCount;
	public List<GameObject> pooledObjects = new List<GameObject>();

	void Start () {

	}

    //OnDemand.
    public void Initializing()
    {

    }

    //Check for animation every frame.
    void Update()
    {
        //Positioning objects with in the given range repeatedly like roads, trees and other static props.
        //And also having collider on it like construction and buildings.
        AnimateObjects();
    }

    //Object around based on it's position from player.
    void AnimateObjects()
    {
        //loops through all road objects.
        for (int i = 0; i < road.Length; i++)
        {
            //Declare a float for distance.
            float backDist;

            //Measure how far the object is from the player's reverse position.
            backDist = player.transform.position.z - road[i].position.z;

            //if the object goes out of the given range, reposition it in front.
            if (backDist > distance)
            {
                // A piece more than `distance` behind the player jumps 325.889999 ahead, keeping
                // its x and y. A piece more than one jump behind needs several frames to catch up.
                road[i].position = new Vector3(road[i].position.x, road[i].position.y, road[i].position.z + 325.889999f);
            }
        }
    }
}
