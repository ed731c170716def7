using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Added to the spawned car at runtime by SceneVehicleSpawner, so Awake runs inside that
/// AddComponent call. Holds the run's energy, coins and near-miss count, and does the single
/// end-of-run coin save.
/// </summary>
public class PlayerHandler : MonoBehaviour
{
    private GameObject player;
    private Rigidbody playerRigid;
    public RCCCarControllerV2 playerCarController;       //Declare RCC car controller script.
    private float speed;
    public int totalCoins;
    public float totalEnergy;
    public float overSpeedCoins;
    public bool gameover;
    public GameObject takenPointsLabel;
    private GameObject introCam;
    private int luckyNumber;

    //Near misses variables.
    public LayerMask trafficCarsLayer;
    public string currentTrafficCarNameLeft;
    public string currentTrafficCarNameRight;
    public int nearMisses;
    public int combo;
    public float comboTime;

    //Near missess audio.
    private AudioSource nearMissAudio;
    public AudioClip[] nearMissClips;
    private GameObject canvas;

    //Collectables enum.
    public enum collectableAttributes
    {
        Battery,
        TwentyFiveCoins,
        FiftyCoins,
        HundredCoins,
        FiveHundredCoins,
    }

    //Ad Mob controller.
    AdMobInterstitial admobInterstitial;

    void Awake()
    {
        //Ads.
        AdMobInterstitial.Instance.RequestInterstitial();

        playerCarController = GetComponent<RCCCarControllerV2>();                                  //Get RCC car controller script here.
        takenPointsLabel = Resources.Load("Taken Points", typeof(GameObject)) as GameObject;
        // The controller comes from this object, but speed and energy drain use the Rigidbody of
        // the object tagged "Player"; that object must exist and have a Rigidbody or Awake throws.
        player = GameObject.FindGameObjectWithTag("Player");
        playerRigid = player.GetComponent<Rigidbody>();
        // Energy runs from 0 to 100, and the bars divide it by 100.
        totalEnergy = 100;
        if (GameObject.Find("Intro Camera"))
        {
            introCam = GameObject.Find("Intro Camera");
        }

        // Started by name so CheckBattery can stop itself with StopCoroutine("CheckBattery") and a
        // battery pickup can start it again.
        StartCoroutine("CheckBattery");
        StartCoroutine("DelayedDisplay");

        // Reads the spawner's serialized game type, which is already set when AddComponent
        // triggers this Awake.
        if (SceneVehicleSpawner.Instance._gameType == SceneVehicleSpawner.GameType.highwayMode)
        {
            HighwayInit();
        }
    }

    //Highway initialization.
    void HighwayInit()
    {
        CreateNearMissSoundEffect();
        // Needs at least one clip: with an empty array NearMissSoundEffect picks index 0 and
        // throws.
        nearMissClips = new AudioClip[HighwayHandler.Instance.nearMissClips.Length];

         //Get near miss clips from highway handler.
        for (int i = 0; i < nearMissClips.Length; i++)
            nearMissClips[i] = HighwayHandler.Instance.nearMissClips[i];

        //Near miss points canvas defining.
        // Throws if no CanvasElements is in the scene.
        canvas = FindObjectOfType<CanvasElements>().gameObject;

        trafficCarsLayer = HighwayHandler.Instance.trafficCarsLayer;
    }

    /// <summary>
    /// Runs every frame until gameover. Above 5, energy drains at velocity/12 per second, so 24 m/s
    /// costs 2 per second and standing still costs nothing. At 5 or below it drains a fixed 0.4 per
    /// second, so the last 5 last about 12.5 s at any speed. The speed bonus grows by 10 per second
    /// while the sampled speed is above 50 and is zeroed otherwise. Near misses are checked only in
    /// highway mode while the controller accepts input.
    /// </summary>
    void Update()
    {
        //Game over controller.
        if (gameover)
            return;
        
        //Energy consumption controller.
        EnergyConsumption();

        //Total coins display.
        if (MenuHandlerGameplay.Instance.totalPointsLabel)
            if (MenuHandlerGameplay.Instance.totalPointsLabel.text != totalCoins.ToString())
            MenuHandlerGameplay.Instance.totalPointsLabel.text = totalCoins.ToString();

        //Over speed coins controller.
        if (speed > 50)
            overSpeedCoins += (Time.deltaTime * 10);
        else
            overSpeedCoins = 0;
        
        //Check near miss only for highway mode.
        if(SceneVehicleSpawner.Instance._gameType == SceneVehicleSpawner.GameType.highwayMode)
            if (playerCarController && playerCarController.canControl)
                CheckNearMiss();
    }

    //Display delayed var.
    IEnumerator DelayedDisplay()
    {
        // Every 0.14 s this refreshes the bars, resamples speed as Rigidbody speed times 3, and
        // banks the speed bonus. Update reads this sampled speed, so it lags by up to one tick.
        while (true)
        {
            //Stop corotine if it's game over.
            if (gameover)
                StopCoroutine("DelayedDisplay");

            yield return new WaitForSeconds(.14f);
            //Total energy bar display.
            if (MenuHandlerGameplay.Instance.totalEnergyBar)
                MenuHandlerGameplay.Instance.totalEnergyBar.value = Mathf.Lerp(0, 1, (totalEnergy / 100));

            //Nos energy bar display.
            if (MenuHandlerGameplay.Instance.nosBar && playerCarController)
                MenuHandlerGameplay.Instance.nosBar.value = Mathf.Lerp(0, 1, (playerCarController.nosEnergy / 100));

            //Get player car speed.
            speed = playerRigid.velocity.magnitude * 3f;

            //Over speed controller.
            if (MenuHandlerGameplay.Instance.overSpeedBar && speed > 50)
            {
                // The label rounds while banking truncates: 12.6 shows "13" but banks 12.
                if (MenuHandlerGameplay.Instance.overSpeedBar.GetComponentInChildren<Text>())
                    MenuHandlerGameplay.Instance.overSpeedBar.GetComponentInChildren<Text>().text = overSpeedCoins.ToString("0");

                if(MenuHandlerGameplay.Instance.overSpeedBar.isActiveAndEnabled)
                MenuHandlerGameplay.Instance.overSpeedBar.SetBool("BarEnabled", true);
            }
            else if (MenuHandlerGameplay.Instance.overSpeedBar)
            {
                // Banking relies on this coroutine resuming after Update in the same frame. On the
                // first tick at 50 or below, Update has not yet zeroed overSpeedCoins, so the
                // whole bonus is added once: 4 s above 50 banks 40. After that the bonus is 0 and
                // adds nothing.
                if (!gameover)
                    totalCoins += (int)overSpeedCoins;

                if (MenuHandlerGameplay.Instance.overSpeedBar.isActiveAndEnabled)
                MenuHandlerGameplay.Instance.overSpeedBar.SetBool("BarEnabled", false);
            }
        }
    }

    //Energu consumption contrller.
    void EnergyConsumption()
    {
        //Normal energy consumption.
        if (totalEnergy > 5)
            totalEnergy -= Time.deltaTime * (playerRigid.velocity.magnitude / 12);
        else
        //Energy consumption when low energy.
            totalEnergy -= Time.deltaTime / 2.5f;

        //Clamp total energy between 0 - 100.
        totalEnergy = Mathf.Clamp(totalEnergy, 0, 100);

        //Disable Controller and display gameover.
        if (totalEnergy <= 0)
        {
            //Send message to turn off player controller.
            gameObject.SendMessage("DisableController");    
            
            //Call game over corotine with false as no collectable collected.
            StartCoroutine("GameOver", false);
        }

    }

    //Collect collectables.
    void OnTriggerEnter(Collider col)
    {
        // Tags are checked one after another, not as else-if; each branch keys on a different tag,
        // so one collider matches at most one branch.
        if (gameover)
            return;

        //If battery collected.
        if (col.transform.tag == collectableAttributes.Battery.ToString())
        {
            //Add more energy
            totalEnergy += 35;
            // The +35 can push energy above 100 for one frame; EnergyConsumption clamps it back.
            col.transform.gameObject.SetActive(false);
            
            //Play battery sound effect.
            SoundEffects(MenuHandlerGameplay.Instance.batterySFX);

            //Search for low battery sound effect.
            GameObject lowBatterySound = GameObject.Find(MenuHandlerGameplay.Instance.lowBatterySFX.name);
            // Found by name because SoundEffects names each sound object after its clip. Once that
            // clip has finished and its object is destroyed, nothing is found and the engine is
            // not restarted here.
            if (lowBatterySound)
            {
                //Turn engine sound back on.
                player.GetComponent<RCCCarControllerV2>().StartEngine();
                
                //Destroy low battery sound effect.
                Destroy(lowBatterySound);
            }

            //Disable low battery for player car script.
            player.SendMessage("DisableLowBattery", SendMessageOptions.DontRequireReceiver);

            //Call again check battery corotine.
            StartCoroutine("CheckBattery");
        }

        //If 25 coins collected.
        if (col.transform.tag == collectableAttributes.TwentyFiveCoins.ToString())
        {
            //Add 25 coins.
            totalCoins += 25;
            col.transform.gameObject.SetActive(false);
            
            //Play coins sound effect.
            SoundEffects(MenuHandlerGameplay.Instance.coinsSFX);
            
            //Display taken points.
            TakenPointsLabel(25);
        }
        //If 50 coins collected.
        if (col.transform.tag == collectableAttributes.FiftyCoins.ToString())
        {
            //Add 50 coins.
            totalCoins += 50;
            col.transform.gameObject.SetActive(false);
            
            //Play coins sound effect.
            SoundEffects(MenuHandlerGameplay.Instance.coinsSFX);
            
            //Display taken points.
            TakenPointsLabel(50);
        }
        //If hundred coins collected.
        if (col.transform.tag == collectableAttributes.HundredCoins.ToString())
        {
            //Add 100 coins.
            totalCoins += 100;
            col.transform.gameObject.SetActive(false);
            
            //Play coins sound effect.
            SoundEffects(MenuHandlerGameplay.Instance.coinsSFX);
            
            //Display taken points.
            TakenPointsLabel(100);
        }
        //If five hundred coins collected.
        if (col.transform.tag == collectableAttributes.FiveHundredCoins.ToString())
        {
            //Add 500 coins.
            totalCoins += 500;
            col.transform.gameObject.SetActive(false);
            
            //Play coins sound effect.
            SoundEffects(MenuHandlerGameplay.Instance.coinsSFX);
            
            //Display taken points.
            TakenPointsLabel(500);
        }

        //If magic box collected.
        if (col.transform.tag == "MagicBox")
        {
            //Get a random number.
            luckyNumber = Random.Range(0, 100);

            // Random.Range(0, 100) gives 0–99, so exactly one band applies: 40% 1000, 30% 2500,
            // 15% 5000, 7% 7500, 5% 10000, 3% 20000.
            if (luckyNumber >= 0 && luckyNumber < 40)
                totalCoins += 1000;
            if (luckyNumber >= 40 && luckyNumber < 70)
                totalCoins += 2500;
            if (luckyNumber >= 70 && luckyNumber < 85)
                totalCoins += 5000;
            if (luckyNumber >= 85 && luckyNumber < 92)
                totalCoins += 7500;
            if (luckyNumber >= 92 && luckyNumber < 97)
                totalCoins += 10000;
            if (luckyNumber >= 97 && luckyNumber <= 100)
                totalCoins += 20000;

            //Play coins sound effect.
            SoundEffects(MenuHandlerGameplay.Instance.coinsSFX);
            
            //Call display method of magic box.
            col.GetComponent<MagicBox>().DisplayScore(totalCoins);
            
            //Deactivate magic box.
            col.gameObject.SetActive(false);
            
            //Call game over corotine with true as player collected magic box.
            StartCoroutine("GameOver", true);
        }

        //If player goes out of the zone.
        if (col.transform.tag == "DeadZone")
        {
            //Call game over corotine with false as player went out of the zone.
            StartCoroutine("GameOver", false);
        }
    }

  
    /// <summary>
    /// Hits with relative speed under 5 (squared, 25) are ignored. Only objects on the layer named
    /// "TrafficCar" end the run; that layer is looked up by name, not through trafficCarsLayer.
    /// </summary>
    void OnCollisionEnter(Collision col)
    {
        //Only for highway mode.
        if (SceneVehicleSpawner.Instance._gameType != SceneVehicleSpawner.GameType.highwayMode)
            return;

        //If player has crashed with anything.
        if (col.relativeVelocity.sqrMagnitude < 25f)
            return;

        //If player has crashed with traffic car.
        if (col.transform.gameObject.layer == LayerMask.NameToLayer("TrafficCar"))
        {
            //Call game over corotine with false.
            StartCoroutine("GameOver", false);
            
            //Send message to turn off player car controller.
            gameObject.SendMessage("Crashed");
        }
    }

    //Check battery levels.
    IEnumerator CheckBattery()
    {

        while (true)
        {
            // Polls every frame; below 5 it fires the low-battery message and sound once, then
            // stops.
            if (totalEnergy < 5)
            {
                //Player is low on battery, play low battery sound.
                gameObject.SendMessage("EnableLowBattery", SendMessageOptions.DontRequireReceiver);
                // The sound object takes the clip's name, which is how the battery pickup finds
                // and removes it.
                SoundEffects(MenuHandlerGameplay.Instance.lowBatterySFX);
                // Stopping by name ends every running CheckBattery; only a battery pickup starts
                // the warning again.
                StopCoroutine("CheckBattery");
            }

            yield return null;
        }

    }

    //Sound effects.
    void SoundEffects(AudioClip sfxClip)
    {
        //Create a game object.
        GameObject soundEffect = new GameObject(sfxClip.name);

        //Add auido source componetn to it.
        soundEffect.AddComponent<AudioSource>();

        //Aligning it on player car.
        soundEffect.transform.parent = transform;
        // The position matters only for the hierarchy, because spatialBlend 0 below plays the
        // sound as 2D.
        soundEffect.transform.localPosition = Vector3.zero;

        //Attributes to audio source.
        soundEffect.GetComponent<AudioSource>().spatialBlend = 0;
        soundEffect.GetComponent<AudioSource>().volume = 0.25f;
        soundEffect.GetComponent<AudioSource>().clip = sfxClip;

        //Play audio.
        soundEffect.GetComponent<AudioSource>().Play();

        //Destroy sound effect after it's own lenght.
        Destroy(soundEffect, sfxClip.length);
    }

    //Display point taken.
    void TakenPointsLabel(int points)
    {
        //Instantiate taken points label on player car.
        GameObject label = (GameObject)Instantiate(takenPointsLabel, MenuHandlerGameplay.Instance.gameplayCanvas.transform.position, Quaternion.identity);

        //Set parent it to gameplay canvas.
        label.transform.SetParent(MenuHandlerGameplay.Instance.gameplayCanvas.transform);
        
        //Send no of points to taken points label.
        label.GetComponentInChildren<Text>().text = points.ToString();
    }

    //Near miss controller.
    void CheckNearMiss()
    {
        //Draw rays for near miss collision detection.
        Debug.DrawRay(transform.position, Quaternion.AngleAxis(15f, transform.forward) * -transform.right * 2f, Color.white);
        Debug.DrawRay(transform.position, Quaternion.AngleAxis(-15f, transform.forward) * transform.right * 2f, Color.white);
        Debug.DrawRay(transform.position, -transform.right * 1.5f, Color.white);
        Debug.DrawRay(transform.position, transform.right * 1.5f, Color.white);

        //Declare a raycat hit. 
        RaycastHit hit;

        //Check near miss on  left.
        if (Physics.Raycast(player.transform.position, Quaternion.AngleAxis(15f, transform.forward) * -transform.right, out hit, 2f, trafficCarsLayer)
            || Physics.Raycast(player.transform.position, -transform.right, out hit, 1.5f, trafficCarsLayer))
            currentTrafficCarNameLeft = hit.transform.name;

        else if (currentTrafficCarNameLeft != null && playerCarController.speed > 50)
        {
            // A near miss scores on the first frame a side that was touching a traffic car is
            // clear again, and only if the controller's speed is over 50. Clearing the name makes
            // one pass count once; leaving at 50 or below clears it without scoring. The stored
            // name serves only as a non-null flag.
            nearMisses += 1;
            combo += 1;
            comboTime = 0;
            NearMissSoundEffect();
            NearMissPoints();
            currentTrafficCarNameLeft = null;
        }
        else
            currentTrafficCarNameLeft = null;

        //Check near miss on right.
        if (Physics.Raycast(player.transform.position, Quaternion.AngleAxis(-15f, transform.forward) * transform.right, out hit, 2f, trafficCarsLayer)
            || Physics.Raycast(player.transform.position, transform.right, out hit, 1.5f, trafficCarsLayer))
            currentTrafficCarNameRight = hit.transform.name;

        else if (currentTrafficCarNameRight != null && playerCarController.speed > 50)
        {
            // Same rule for the right side, with the tilted ray mirrored at -15°.
            nearMisses += 1;
            combo += 1;
            comboTime = 0;
            NearMissSoundEffect();
            NearMissPoints();
            currentTrafficCarNameRight = null;
        }
        else
            currentTrafficCarNameRight = null;

    }

    //Create near miss sound effect.
    void CreateNearMissSoundEffect()
    {
        //Create game object.
        GameObject NearMissSound = new GameObject("NearMissSound");
        // One source is created up front and reused. Each near miss calls Play on it, which
        // restarts it, so a new near miss cuts off the previous clip.
        NearMissSound.AddComponent<AudioSource>();
        NearMissSound.transform.position = transform.position;
        NearMissSound.transform.rotation = transform.rotation;
        NearMissSound.transform.parent = transform;
        NearMissSound.GetComponent<AudioSource>().minDistance = 10;
        NearMissSound.GetComponent<AudioSource>().volume = 0.25f;
        NearMissSound.GetComponent<AudioSource>().spatialBlend = 0;
        nearMissAudio = NearMissSound.GetComponent<AudioSource>();
    }

    //Near miss sound effecct.
    void NearMissSoundEffect()
    {
        //Clip it random audio clip.
        nearMissAudio.clip = nearMissClips[Random.Range(0, nearMissClips.Length)];
        // The float Range includes both ends, so pitch falls in 0.85–1.
        nearMissAudio.pitch = Random.Range(.85f, 1);
        nearMissAudio.Play();
    }

    //Near miss points display.
    void NearMissPoints()
    {
        //Instantiate taken points label on player car.
        GameObject label = (GameObject)Instantiate(takenPointsLabel, canvas.transform.position, Quaternion.identity);

        //Set parent it to gameplay canvas.
        label.transform.SetParent(MenuHandlerGameplay.Instance.gameplayCanvas.transform);
        
        //Send no of points to taken points label.
        label.GetComponentInChildren<Text>().text = "100";

        //Add coins.
        totalCoins += 100;
    }

    //Game over method.
    IEnumerator GameOver(bool win)
    {
        //If game is already over return. 
        if (gameover)
            yield break;

        //Call ads.
        AdMobInterstitial.Instance.ShowInterstitial();

        //Game is Overed.
        gameover = true;

        //Get player coins.
        int currentCoins = PlayerPrefs.GetInt("PlayerCoins");
        
        //Get all audio sources in the gamescene.
        AudioSource[] allSources = FindObjectsOfType<AudioSource>();

        // gameover is already true here, set before this first yield, so a second trigger in the
        // same frame (energy, crash, dead zone, box) leaves at the check above. Stored coins and
        // the audio source list are read before the wait, so sound objects made later are not
        // silenced. The save adds the stored coins, the run total and the unbanked bonus, then
        // truncates: 1200 + 350 + 12.6 saves 1562.
        yield return new WaitForSeconds(0.25f);

        //Disable gameplay canvas.
        MenuHandlerGameplay.Instance.gameplayCanvas.SetActive(false);

        //Increase player coins.
        PlayerPrefs.SetInt("PlayerCoins",  (int)(currentCoins + totalCoins + overSpeedCoins));

        //Disable player controller.
        player.SendMessage("DisableController");

        //Play game over cam.
        if (introCam)
        {
            introCam.GetComponent<Animator>().enabled = true;
            introCam.GetComponent<Animator>().Play("Anim_Camera_Arena_Coins");
        }

        // This wait is in scaled time: at the spawner's 1.2 time scale it takes 2.5 real seconds.
        // It must finish before timeScale is set to 0, because scaled waits never end after that.
        yield return new WaitForSeconds(3);

        //Display game over canvas.
        if (!win)
        {
            // Only a loss shows the game-over canvas; a magic-box win has already shown its score
            // through DisplayScore.
            MenuHandlerGameplay.Instance.gameoverCanvas.SetActive(true);
            if (MenuHandlerGameplay.Instance.gameoverCanvas.GetComponentInChildren<DisplayTotal>())
                MenuHandlerGameplay.Instance.gameoverCanvas.GetComponentInChildren<DisplayTotal>().Display((int)(totalCoins + overSpeedCoins));
        }
        //Freeze scene.
        Time.timeScale = 0;

        //Disables all audio sound.
        foreach (AudioSource aS in allSources)
        {
            //Don't disable soundtracks.
            if (aS && aS.GetComponent<Soundtracks>() == null)
                aS.enabled = false;
        }
    }

    //Game Winned.
    public IEnumerator GameWin()
    {
        //Get magic box.
        MagicBox magicBox = FindObjectOfType(typeof(MagicBox)) as MagicBox;
        
        //Enable intro camera.
        introCam.SetActive(true);

        //Call open box method.
        magicBox.gameObject.SendMessage("AnimateBox");
        
        //Make player Rigidbody kinematic.
        playerRigid.isKinematic = true;
        
        //Enable animator.
        introCam.GetComponent<Animator>().enabled = true;
        
        //Play win animation.
        introCam.GetComponent<Animator>().Play("Anim_Camera_Arena_Win");

        // 3.5 scaled seconds is about 2.9 real seconds at time scale 1.2. Toggling the car off and
        // on afterwards stops every coroutine on it, so CheckBattery and DelayedDisplay are
        // started again, as Awake does not run again.
        yield return new WaitForSeconds(3.5f);

        //Make player Rigidbody normal.
        playerRigid.isKinematic = false;
        
        //Disable player car.
        gameObject.SetActive(false);
        
        //Enable player car.
        gameObject.SetActive(true);
        StartCoroutine("CheckBattery");
        StartCoroutine("DelayedDisplay");
        
        //Disable intro camera.
        introCam.SetActive(false);
        yield return null;
    }
}
