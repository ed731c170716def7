/*
 * Drives the in-game HUD and pause menu, and keeps the sound on/off state in PlayerPrefs under
 * "PlayerVolume". Start applies the saved volume and the 1.2 game speed. OptionsMenu pauses and
 * resumes the game through Time.timeScale and mutes or restores effect sources. The remaining
 * public methods act on the scene: moving the player back to the spawner, switching between the
 * follow and cockpit camera, and reloading scenes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class MenuHandlerGameplay : MonoBehaviour {

    private static MenuHandlerGameplay _Instance;
    public Slider totalEnergyBar;
    public Text totalPointsLabel;

    public Animator overSpeedBar;

    public Slider nosBar;
    public GameObject gameplayCanvas;
    public GameObject gameoverCanvas;
    public AudioClip batterySFX;
    public AudioClip coinsSFX;
    public AudioClip lowBatterySFX;
    public GameObject optionsMenu;
    public Image soundSprite;
    public Sprite soundsONSprite;
    public Sprite soundsOFFSprite;

    public bool optionsMenuOn;
    public bool soundsOn;




    /// <summary>
    /// Looks up the handler in the scene on first use and caches it, so later calls skip the
    /// search.
    /// </summary>
    public static MenuHandlerGameplay Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = GameObject.FindObjectOfType<MenuHandlerGameplay>();
            }

            return _Instance;
        }
    }
	// Use this for initialization
	void Start () {
        Time.timeScale = 1.2f;

        // With no saved key, only the flag is set; the listener volume and the icon keep their
        // scene values.
        if (!PlayerPrefs.HasKey("PlayerVolume"))
        {
            soundsOn = true;
        }
        else if (PlayerPrefs.GetInt("PlayerVolume") == 0)
        {
            AudioListener.volume = 0;
            soundSprite.sprite = soundsOFFSprite;
            soundsOn = false;
        }
        else
        {
            AudioListener.volume = 1;
            soundSprite.sprite = soundsONSprite;
            soundsOn = true;
        }

        

    }

   /// <summary>
   /// A null argument just hides the options menu. Passing optionsMenu itself hides it and then
   /// shows it again, so it ends up active.
   /// </summary>
   public void EnableMenu(GameObject activeMenu)
    {
        if(activeMenu == null)
        {
            optionsMenu.SetActive(false);
            return;
        }
     
        optionsMenu.SetActive(false);
        activeMenu.SetActive(true);
    }

    public void OptionsMenu()
    {

        // The sources are gathered on every call, so sources spawned while paused are still
        // handled on resume.
        AudioSource[] everyAudioSource = GameObject.FindObjectsOfType<AudioSource>();

        if (!optionsMenuOn)
        {
            EnableMenu(optionsMenu);
            Time.timeScale = 0;
            optionsMenuOn = true;

            foreach (AudioSource source in everyAudioSource)
            {
                // Sources carrying Soundtracks are skipped, so the music keeps playing while
                // everything else is silenced.
                if(source.GetComponent<Soundtracks>() == null)
                source.enabled = false;
            


            }

        }
        else
        {
            EnableMenu(null);
            // Resuming restores the 1.2 speed set in Start rather than 1.
            Time.timeScale = 1.2f;
            optionsMenu.SetActive(false);
            optionsMenuOn = false;

            foreach (AudioSource source in everyAudioSource)
            {
                if(source.GetComponent<Soundtracks>() == null)
                source.enabled = true;
            }
        }
    
    }

    public void EnableSound(){
     

        // A missing key reads as 1 (sound on), so the first press mutes and writes 0.
        if(PlayerPrefs.GetInt("PlayerVolume", 1) == 0){
            PlayerPrefs.SetInt("PlayerVolume" , 1);
            AudioListener.volume = 1;
            soundSprite.sprite = soundsONSprite;
            soundsOn = true;

        }else{
            PlayerPrefs.SetInt("PlayerVolume" , 0);
            AudioListener.volume = 0;
            soundSprite.sprite = soundsOFFSprite;
            soundsOn = false;
        }
    }

    /// <summary>
    /// Moves the Player-tagged object to the spawner's position and rotation; its velocity is left
    /// unchanged.
    /// </summary>
    public void ResetCar(){
        SceneVehicleSpawner spawn = FindObjectOfType(typeof(SceneVehicleSpawner)) as SceneVehicleSpawner;
        GameObject.FindGameObjectWithTag("Player").transform.position = spawn.transform.position;
        GameObject.FindGameObjectWithTag("Player").transform.rotation = spawn.transform.rotation;
    }

    public void ChangeCamera(){
        RCCCockpitCamera cockpitCam = FindObjectOfType(typeof(RCCCockpitCamera)) as RCCCockpitCamera;
        GameObject mainCam = GameObject.FindGameObjectWithTag("MainCamera");

        if(!cockpitCam){
            return;
        }

        // An empty cockpit anchor means the main camera is still following. It is then parented to
        // the anchor and zeroed, with the follow and wall-clip scripts disabled so they do not
        // pull it back.
        if(cockpitCam.transform.childCount == 0){
            mainCam.GetComponent<VehicleCamera>().enabled = false;
            mainCam.GetComponent<UnityStandardAssets.Cameras.ProtectCameraFromWallClip>().enabled = false;
            mainCam.transform.SetParent(cockpitCam.transform);
            mainCam.transform.localPosition = Vector3.zero;
            mainCam.transform.localRotation = Quaternion.identity;
            mainCam.GetComponentInChildren<Camera>().transform.localPosition = Vector3.zero;
        }
        else{
            mainCam.GetComponent<VehicleCamera>().enabled = true;
            mainCam.GetComponent<UnityStandardAssets.Cameras.ProtectCameraFromWallClip>().enabled = true;
            // Going back puts the inner camera 3 units behind its rig before detaching it into the
            // scene root.
            mainCam.GetComponentInChildren<Camera>().transform.localPosition = new Vector3(0, 0, -3);
            mainCam.transform.SetParent(null);
        }
    }

    public void RestartScene(){
        // The reload runs Start again, which sets the speed back to 1.2 even after a pause.
        Application.LoadLevel(Application.loadedLevel);
    }

    public void MainMenu(){
        // A pause or game over leaves time frozen; the showroom runs at normal speed.
        Time.timeScale = 1;
        Application.LoadLevel(0);
    }

   

  
}
