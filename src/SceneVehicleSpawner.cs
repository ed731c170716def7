/*
 * Spawns the car whose index is saved under "CarIndex" at this object's position and rotation,
 * then sets it up for the chosen game type and time of day. Awake sets global time and frame
 * settings, caches the car prefab list, the scene's vehicle camera and the light shaft prefab, and
 * then calls Spawn. Spawn may strip lens flares, hooks the car to the camera and, in highway mode,
 * to the pooling singletons, adds PlayerHandler and counts the play in PlayerPrefs. Other scripts
 * reach the chosen mode through Instance.
 */
using UnityEngine;

////Spawns player car on the scene.
public class SceneVehicleSpawner : MonoBehaviour
{                
    //Instance.
    private static SceneVehicleSpawner _Instance;
    /// <summary>
    /// Searches the scene on first use and caches the result; it stays null while no spawner
    /// exists.
    /// </summary>
    public static SceneVehicleSpawner Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<SceneVehicleSpawner>();
            }
            return _Instance;
        }
    }

    //Game type.
    public enum GameType
    { 
        freeRoamMode,
        highwayMode,
    }
    public GameType _gameType;

    //Day type.
    public enum DayType
    {
        day,
        night,
    }
    public DayType _dayType;

    internal GameObject[] playerCars;
    internal VehicleCamera carCamera;
    GameObject lightShaft;

    //Spawns player car on awake.    
    void Awake()
    {
        // At scale 1.2, scaled waits elapse faster than real time, e.g. WaitForSeconds(1.2f) lasts
        // about one real second.
        Time.timeScale = 1.2f;
        Application.targetFrameRate = 50;

        playerCars = new GameObject[VehicleList.Instance.playerCars.Length];
        // Arrays are reference types, so this shares VehicleList's array, and carIndex indexes
        // that list.
        playerCars = VehicleList.Instance.playerCars;
        carCamera = FindObjectOfType<VehicleCamera>();

        lightShaft = Resources.Load("LightShaft", typeof(GameObject)) as GameObject;
       
        // PlayerPrefs.GetInt returns 0 for a missing key, so the first prefab spawns when no car
        // was ever chosen; an index past the array throws in Spawn.
        Spawn(PlayerPrefs.GetInt("CarIndex"));
    }

    //Spawn player car, attach player handler script to it, sets attributes and initializing game type.
    void Spawn(int carIndex)
    {
        GameObject vehicle = (GameObject)(Instantiate(playerCars[carIndex], transform.position, transform.rotation));
        TrailRenderer[] trail = vehicle.GetComponentsInChildren<TrailRenderer>();
        Light[] carLights = vehicle.GetComponentsInChildren<Light>();
        // Gathered after instantiation, so the new car's lights are in this set as well.
        Light[] sceneLights = FindObjectsOfType<Light>();
       
        //If player has lens flares enable or disabled.
        if (PlayerPrefs.GetInt("LensFlares") == 0)
        {
            // A value of 0, including an unset key, strips flares from every found light and turns
            // off each camera's FlareLayer.
            foreach (Light light in sceneLights)
                light.flare = null;

            //Disable lens flares layer.
            Camera[] sceneCams = FindObjectsOfType<Camera>();
            foreach (Camera cam in sceneCams)
                if (cam.GetComponent<FlareLayer>())
                    cam.GetComponent<FlareLayer>().enabled = false;
        }

        // AddComponent runs PlayerHandler.Awake at once, and that Awake reads _gameType to decide
        // whether to run its highway setup.
        switch (_gameType)
        {
            case GameType.freeRoamMode:
                vehicle.AddComponent<PlayerHandler>();
                carCamera.playerCar = vehicle.transform;
                // Free roam reads camera distance, height and reverse mode from the car's
                // VehicleCameraConfig; a car without it throws here.
                carCamera.distance = vehicle.GetComponent<VehicleCameraConfig>().distance;
                carCamera.height = vehicle.GetComponent<VehicleCameraConfig>().height;
                carCamera.reverseCam = vehicle.GetComponent<VehicleCameraConfig>().reverseCam;

                //Total free roam mode plays.
                int freeRoamPlays = PlayerPrefs.GetInt("FreeRoamPlays");
                // A missing key reads 0, so the first play stores 1.
                freeRoamPlays++;
                PlayerPrefs.SetInt("FreeRoamPlays", freeRoamPlays);
                break;

            case GameType.highwayMode:
                RoadPooling.Instance.player = vehicle.transform;
                TrafficPooling.Instance.player = vehicle.transform;
                CoinsPooling.Instance.player = vehicle.transform;
                RoadPooling.Instance.Initializing();
                TrafficPooling.Instance.Initializing();
                CoinsPooling.Instance.Initializing();
                // A single forward push of 250 as acceleration starts the car moving on the
                // highway.
                vehicle.GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * 250f, ForceMode.Acceleration); 
                vehicle.GetComponent<RCCCarControllerV2>().highwayMode = true;
                vehicle.AddComponent<PlayerHandler>();
                carCamera.playerCar = vehicle.transform;
                carCamera.distance = 6.5f;
                carCamera.height = 7.5f;
                carCamera.reverseCam = false;

                //Total highway mode plays.
                int highwayPlays = PlayerPrefs.GetInt("TotalHighwayPlays");
                highwayPlays++;
                PlayerPrefs.SetInt("TotalHighwayPlays", highwayPlays);
                break;
        }

        // Only lights named exactly "Head light" are touched; day turns off trails and zeroes
        // their intensity.
        switch (_dayType)
        {
            case DayType.day:
                if (trail.Length > 0)
                    foreach (TrailRenderer t in trail)
                        t.enabled = false;

                if (carLights.Length > 0)
                    foreach (Light light in carLights)
                        if (light.transform.name == "Head light")
                            light.intensity = 0;
                break;
            case DayType.night:
                vehicle.SendMessage("EnableNightMode", SendMessageOptions.DontRequireReceiver);

                if (trail.Length > 0)
                    foreach (TrailRenderer t in trail)
                        t.enabled = true;

                if (carLights.Length > 0)
                    foreach (Light light in carLights)
                        if (light.transform.name == "Head light")
                            light.intensity = 1;

                // Each head light gets its own LightShaft instance as a child, so the shaft
                // follows the car.
                foreach (Light light in carLights)
                {
                    if (light.name == "Head light")
                    {
                        GameObject ls = Instantiate(lightShaft, light.transform.position, light.transform.rotation) as GameObject;
                        ls.transform.parent = light.transform;
                    }
                }
                break;
        }
    }
}
