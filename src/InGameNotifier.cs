/*
 * Runs one race from the player's side. It reads the saved sound, music and control settings, sets
 * up AI traffic for the current Shared.Instance.mode, plays a 3-2-1-go countdown and then starts
 * the race in Begin. While the static isGameStarted flag is true, LateUpdate refreshes the HUD,
 * swaps the oncoming two-way cars and times how long the followed car (CurrentCar) stays at top
 * speed. Meanwhile, repeating invokes count overtakes and, in mode 3, run a 60-second countdown.
 * UpdateGUI turns the car's isDestroyed flag into a single game-over pass that fills the results
 * screen, adds the payout to Shared.Instance.currency and reports the score to the leaderboard.
 * The other public methods are UI handlers for pause, sound, music, controls, camera, horn,
 * purchases, quitting and sharing through the FB SDK, and they save settings in PlayerPrefs under
 * Sound, Music and Controller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InGameNotifier : MonoBehaviour {
    /// <summary>
    /// Closed must stay 0 and Open must stay 1, because SetPreferences builds states by casting 1
    /// or 0; reordering the members would invert every saved toggle.
    /// </summary>
    private enum ToggleButtonStates
    {
        Closed,
        Open
    }

    public BP_TransformCarController[] PlayerCars;
    /// <summary>
    /// Traffic for modes 1 and 3: Start enables it, OverTakes and OnHornPress scan it, and mode 2
    /// keeps it hidden.
    /// </summary>
    public TransformCarControllerAI[] AICars;
    /// <summary>
    /// Mode 2 traffic: Start hides it during the countdown, Begin shows it, and it is scanned for
    /// overtakes and horn targets.
    /// </summary>
    public TransformCarControllerAI[] AICars2Way;
    /// <summary>
    /// Mode 2 oncoming cars, handled in pairs by updateEnemyCar, which indexes entries 0 to 3 and
    /// so needs at least four; OverTakes also scans them.
    /// </summary>
    public TransformCarControllerAI2Way[] AICars2WayOp;

    /// <summary>
    /// Seconds left in mode 3; runTimer takes 0.1 off every 0.1 s, so a full run is about 600
    /// ticks. Begin does not reset it, so only a new instance after a scene load starts again from
    /// 60.
    /// </summary>
    private float timerCount = 60.0f;
   
    /// <summary>
    /// Static, so its value outlives a scene load; LateUpdate does nothing until it is true, and
    /// OnGameOverScreenRaceClick clears it before loading the next scene.
    /// </summary>
    public static bool isGameStarted = false;
    /// <summary>
    /// Resolved on every access from the camera follower's target, so this class acts on whatever
    /// car that follower holds at that moment.
    /// </summary>
    private BP_TransformCarController CurrentCar { get { return BP_SmoothFollow.Instance.target; } }
    public UIPanel PauseScreen;

    public UILabel distance;
    public UILabel speed;
    public UILabel score;
    public UILabel health;
    /// <summary>
    /// Health shown on the HUD. Begin sets it to 100, and UpdateGUI lowers it by 1 per frame until
    /// it reaches CurrentCar.health, so damage counts down visibly instead of jumping.
    /// </summary>
    private int healthPer;

    private ToggleButtonStates soundstate;
    private ToggleButtonStates musicstate;
    private ToggleButtonStates tiltcontrolstate;

    public UI2DSprite sound;
    public UI2DSprite music;
    public UI2DSprite control01;
    public UI2DSprite control02;

    public UILabel GameOverDistance;
    public UILabel GameOverDistanceMoney;
    public UILabel totalSpeed;
    public UILabel totalSpeedMoney;
    public UILabel overtake;
    public UILabel overtakeMoney;
    public UILabel totalMoney;

    /// <summary>
    /// Lane from OverTakes, 1 to 4 from left to right by x, or 0 when the car sits in a gap between
    /// lane bands.
    /// </summary>
    private int playerLane;
    /// <summary>
    /// Running overtake total; each count is worth 20 in the game-over payout.
    /// </summary>
    private int overTakeCount;
    /// <summary>
    /// True while the car's velo is at or above MaxSpeed; LateUpdate flips it and uses timeStart
    /// and timeEnd to time each stretch.
    /// </summary>
    private bool isFast;
    private float timeStart;
    private float timeEnd;
    /// <summary>
    /// Seconds at top speed, summed over finished stretches only; a stretch still running when the
    /// game ends is not added before the payout reads this.
    /// </summary>
    private float elapsedTime;

    public UIPanel GameOverScreen;
    public VehicleRenderers carTexture;
    public ButtonsNotifier carSelected;

    public UIButton pause;
    public UIButton cameraButton;

    public UILabel topSpeedLabel;
    public UIPlayTween labelTween;
    /// <summary>
    /// Direction for the overtake label tween, toggled by showOvertakeLabel: true plays the label
    /// in and false plays it out.
    /// </summary>
    private bool isActive = false;

    public UILabel overtakeLabel;
    public UIPlayTween labelTween2;

    public string selectedCtrl;
    /// <summary>
    /// Set by either control toggle; tells OnPauseScreenRaceClick to reload the scene so the new
    /// control scheme takes effect.
    /// </summary>
    private bool isControlSelected = false;
    public GameObject[] Ctrls;

    /// <summary>
    /// Guards the game-over block in UpdateGUI so the payout and score report run once per race,
    /// even though UpdateGUI runs every frame.
    /// </summary>
    private bool isGameEnd;

    public UIPanel popupAds;
    public InApp obj;
    /// <summary>
    /// Product index for obj.purchaseProd; only onAdsPurchaseClick sets it, and onAdsPurchaseYes
    /// buys only when it is above zero.
    /// </summary>
    private int SelectedPurchase;

    public UIButton adsBt;

    private Dictionary<string, string[]> feedProperties;

    public AudioSource[] audio;
    /// <summary>
    /// The first AudioSource on this object, used as the music track; its volume is what the music
    /// toggle changes.
    /// </summary>
    private AudioSource audioS;

    public UI2DSprite count3;
    public UI2DSprite count2;
    public UI2DSprite count1;
    public UI2DSprite go;

    public UIPanel healthPanel;
    public UIPanel timer;

    public UILabel timerLabel;

    public UI2DSprite sp;
    public UI2DSprite brake;

    public TweenPosition tweenPos1;
    public TweenPosition tweenPos2;

    public AudioSource hornAudio;

    public UIPanel popup;

    /// <summary>
    /// Buys product 5 straight away and remembers it, so a later onAdsPurchaseYes would request the
    /// same product.
    /// </summary>
    public void onAdsPurchaseClick()
    {
        SelectedPurchase = 5;
        obj.purchaseProd(SelectedPurchase);
    }

    /// <summary>
    /// Hides the ads popup by alpha rather than deactivating it, then buys the remembered product
    /// if one was chosen.
    /// </summary>
    public void onAdsPurchaseYes()
    {
        popupAds.alpha = 0;
        if (SelectedPurchase > 0)
        {
            obj.purchaseProd(SelectedPurchase);
        }
    }

    public void onAdsPurchaseNo()
    {
        popupAds.alpha = 0;
    }

    /// <summary>
    /// Opens the platform leaderboard UI through Unity's Social API; scores are sent to it from the
    /// game-over pass in UpdateGUI.
    /// </summary>
    public void onLeaderBoard()
    {
        Social.ShowLeaderboardUI();
    }

    /// <summary>
    /// Order matters here. The saved controller must be read before Begin calls SetSelectedControl,
    /// and SetPreferences must set soundstate and musicstate before the checks below read them.
    /// </summary>
    private void Awake()
    {
        selectedCtrl = PlayerPrefs.GetString("Controller", "isTilt");
        // The SDK calls SetInit once it is ready and calls OnHideUnity when its overlay hides or
        // shows the game.
        FB.Init(SetInit, OnHideUnity);
        SetPreferences();
        audio = GetComponents<AudioSource>();
        // Assumes at least one AudioSource on this object; index 0 is treated as the music.
        audioS = audio[0];
        audioS.Play();
        // Lets the music ignore AudioListener.volume, which the sound toggle sets to 0 or 1, so
        // sound and music can be muted separately.
        audioS.ignoreListenerVolume = true;
        if (musicstate == ToggleButtonStates.Closed)
        {
            audioS.volume = 0;
        }
        if (soundstate == ToggleButtonStates.Closed)
        {
            // AudioListener.volume is global, so turning sound off mutes every other source in the
            // scene; the quit and restart handlers set it back to 1.
            AudioListener.volume = 0;
        }
    }

    /// <summary>
    /// Posts a message built from the HUD's score text. When not logged in, it logs in first, and
    /// LoginCallback posts the same message after a successful login.
    /// </summary>
    public void FBShares()
    {
        if (Shared.Instance.isFBLogIn)
        {
            FB.Feed(
				string.Empty,
				"https://play.google.com/store/apps/details?id=com.example.townracer",
                "High Speed Town Racer - Real Fast 3D Racing Simulator Game",
				"I just scored “" + score.text + "” points in this racing game. Do you have what it takes to beat me?",
				"I just scored “" + score.text + "” points in this racing game. Do you have what it takes to beat me?\t",
				"https://images.example/townracer-icon.png",
				string.Empty,
				string.Empty,
				string.Empty,
				string.Empty,
				feedProperties,
				Callback);
        }
        else
        {
            // Requests email and publish permissions; the result arrives in LoginCallback.
            FB.Login("email,publish_actions", LoginCallback);
        }
    }

    /// <summary>
    /// On error it only logs. Otherwise it marks the session as logged in on Shared.Instance, so
    /// later FBShares calls post directly.
    /// </summary>
    void LoginCallback(FBResult result)
    {
        Debug.Log("call login: " + FB.UserId);
        FbDebug.Log("call login: " + FB.UserId);
        Debug.Log("login result: " + result.Text);
        FbDebug.Log("login result: " + result.Text);
        if (result.Error != null)
        {
            Debug.LogError(result.Error);
        }
        else
        {
            Shared.Instance.isFBLogIn = true;
            // Same post as in FBShares, sent now that login has succeeded.
            FB.Feed(
				string.Empty,
				"https://play.google.com/store/apps/details?id=com.example.townracer",
                "High Speed Town Racer - Real Fast 3D Racing Simulator Game",
				"I just scored “" + score.text + "” points in this racing game. Do you have what it takes to beat me?",
				"I just scored “" + score.text + "” points in this racing game. Do you have what it takes to beat me?\t",
				"https://images.example/townracer-icon.png",
				string.Empty,
				string.Empty,
				string.Empty,
				string.Empty,
				feedProperties,
				Callback);
        }
    }

    /// <summary>
    /// Freezes game time while the SDK overlay hides the game and sets normal speed again when the
    /// game is shown.
    /// </summary>
    private void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// Re-enables this component once the FB SDK has finished initializing.
    /// </summary>
    void SetInit()
    {
        enabled = true;


    }

    private void Callback(FBResult result)
    {
        if (!string.IsNullOrEmpty(result.Error))
        {
        }
    }

	/// <summary>
	/// Runs after Awake. It loads car stats into Shared.Instance, hides the countdown sprites and
	/// prepares traffic for the mode before the countdown coroutine starts.
	/// </summary>
	void Start () {
        // The ad SDK's key is set and the SDK started before anything else in Start.
        AppLovin.SetSdkKey("YOUR_APPLOVIN_SDK_KEY");
            AppLovin.InitializeSdk();
        // These fill the carVelocity, carBraking and carHandling arrays that Begin parses for the
        // selected car.
        Shared.Instance.LoadCarVelocity();
        Shared.Instance.LoadCarBraking();
        Shared.Instance.LoadCarHandling();
        // Alpha 0 hides the countdown images so StartRace can reveal them one at a time.
        go.alpha = 0;
        count3.alpha = 0;
        count2.alpha = 0;
        count1.alpha = 0;

        Debug.Log("SHARED INSTANCE MODE:  " + Shared.Instance.mode);
        // Mode 3 is the timed mode: the health panel is hidden and the timer shown at 0s. Begin
        // repeats this setup and starts the timer ticks.
        if (Shared.Instance.mode == 3)
        {
            CurrentCar.isTimerActive = true;
            healthPanel.alpha = 0;
            timer.alpha = 1;
            timerLabel.text = "0s";
        }

        // Mode 2 starts with all traffic hidden; Begin later shows only the two-way sets, so
        // AICars stay hidden for the whole race.
        if (Shared.Instance.mode == 2)
        {
            for (int i = 0; i < AICars.Length; i++)
            {
                AICars[i].gameObject.SetActive(false);
                AICars[i].enabled = false;
            }

            for (int i = 0; i < AICars2Way.Length; i++)
            {
                AICars2Way[i].gameObject.SetActive(false);
                AICars2Way[i].enabled = false;
            }

            for (int i = 0; i < AICars2WayOp.Length; i++)
            {
                AICars2WayOp[i].gameObject.SetActive(false);
                AICars2WayOp[i].enabled = false;
            }
        }
        else if (Shared.Instance.mode == 1 || Shared.Instance.mode == 3)
        {
            // Modes 1 and 3 show the one-way traffic at once, during the countdown, and hide both
            // two-way sets.
            Debug.Log("Level 1 or 3");
            for (int i = 0; i < AICars2Way.Length; i++)
            {
                AICars2Way[i].gameObject.SetActive(false);
                AICars2Way[i].enabled = false;
            }

            for (int i = 0; i < AICars2WayOp.Length; i++)
            {
                AICars2WayOp[i].gameObject.SetActive(false);
                AICars2WayOp[i].enabled = false;
            }

            for (int i = 0; i < AICars.Length; i++)
            {
                AICars[i].gameObject.SetActive(true);
                AICars[i].enabled = true;
            }
        }
        // Begin runs only when this coroutine ends, about 3.5 s later.
        StartCoroutine(StartRace());
    }

    /// <summary>
    /// Called at the end of StartRace. It applies the chosen car's stats, resets the odometer and
    /// starts the repeating overtake check and, in mode 3, the timer.
    /// </summary>
    void Begin()
    {
        isGameEnd = false;
        isControlSelected = false;
        // Shows Ctrls[0] for tilt or Ctrls[1] for analog, based on the selectedCtrl value read in
        // Awake.
        SetSelectedControl();
        // Car ids "01" to "07" map to indexes 0 to 6 of the Shared.Instance stat arrays; for
        // example, "03" reads index 2. An id outside this set leaves the car's stats unchanged,
        // and float.Parse throws if a stored stat is not numeric text.
        switch(PlayerPrefs.GetString("SelectedCar", "01"))
        {
            case "01" :
                CurrentCar.MaxSpeed = float.Parse(Shared.Instance.carVelocity[0]);
                CurrentCar.MaxSteer = float.Parse(Shared.Instance.carHandling[0]);
                CurrentCar.brakeValue = float.Parse(Shared.Instance.carBraking[0]);
                break;
            case "02":
                CurrentCar.MaxSpeed = float.Parse(Shared.Instance.carVelocity[1]);
                CurrentCar.MaxSteer = float.Parse(Shared.Instance.carHandling[1]);
                CurrentCar.brakeValue = float.Parse(Shared.Instance.carBraking[1]);
                break;
            case "03":
                CurrentCar.MaxSpeed = float.Parse(Shared.Instance.carVelocity[2]);
                CurrentCar.MaxSteer = float.Parse(Shared.Instance.carHandling[2]);
                CurrentCar.brakeValue = float.Parse(Shared.Instance.carBraking[2]);
                break;
            case "04":
                CurrentCar.MaxSpeed = float.Parse(Shared.Instance.carVelocity[3]);
                CurrentCar.MaxSteer = float.Parse(Shared.Instance.carHandling[3]);
                CurrentCar.brakeValue = float.Parse(Shared.Instance.carBraking[3]);
                break;
            case "05":
                CurrentCar.MaxSpeed = float.Parse(Shared.Instance.carVelocity[4]);
                CurrentCar.MaxSteer = float.Parse(Shared.Instance.carHandling[4]);
                CurrentCar.brakeValue = float.Parse(Shared.Instance.carBraking[4]);
                break;
            case "06":
                CurrentCar.MaxSpeed = float.Parse(Shared.Instance.carVelocity[5]);
                CurrentCar.MaxSteer = float.Parse(Shared.Instance.carHandling[5]);
                CurrentCar.brakeValue = float.Parse(Shared.Instance.carBraking[5]);
                break;
            case "07":
                CurrentCar.MaxSpeed = float.Parse(Shared.Instance.carVelocity[6]);
                CurrentCar.MaxSteer = float.Parse(Shared.Instance.carHandling[6]);
                CurrentCar.brakeValue = float.Parse(Shared.Instance.carBraking[6]);
                break;
        }
        // The speed floor is set after the car-specific stats and is the same for every car id.
        CurrentCar.MinSpeed = 0.15f;
        // Zeroes the odometer so movement during the countdown adds nothing to distance or score.
        CurrentCar.distanceCovered = 0;
        elapsedTime = 0;
        // From here on, overtakes are sampled every 0.7 s rather than every frame.
        InvokeRepeating("OverTakes", 0, 0.7f);
        healthPer = 100;


        if(Shared.Instance.mode == 3){
            CurrentCar.isTimerActive = true;
            healthPanel.alpha = 0;
            timer.alpha = 1;
            timerLabel.text = "0s";
            // Ten ticks a second, each taking 0.1 off timerCount.
            InvokeRepeating("runTimer", 0, .1f);
        }

        // Mode 2 reveals its two-way traffic only now, after the countdown.
        if (Shared.Instance.mode == 2)
        {
            for (int i = 0; i < AICars2Way.Length; i++)
            {
                AICars2Way[i].gameObject.SetActive(true);
                AICars2Way[i].enabled = true;
            }

            for (int i = 0; i < AICars2WayOp.Length; i++)
            {
                AICars2WayOp[i].gameObject.SetActive(true);
                AICars2WayOp[i].enabled = true;
            }
        }
        isGameStarted = true;
        // A return of 1 marks ads as removed, so the ads button is turned off.
        if (Shared.Instance.isRemoveAdsDone() == 1)
        {
            adsBt.enabled = false;
        }
    }

    /// <summary>
    /// Counts down in 0.1 s steps, for example 60.0 to 59.9, shown as "59.9s". Once timerCount
    /// drops below zero, the label is pinned to "0.0s" and the car is flagged destroyed, which
    /// UpdateGUI turns into game over. The repeating invoke is not cancelled, so later ticks repeat
    /// this.
    /// </summary>
    public void runTimer()
    {
        timerCount -= .1f;
        timerLabel.text = timerCount.ToString("0.0") + "s";
        if(timerCount < 0){
            timerLabel.text = "0.0s";
            CurrentCar.isDestroyed = true;
        }
    }

    /// <summary>
    /// Called every frame from LateUpdate. In mode 2, AICars2WayOp works as two pairs, (0,1) and
    /// (2,3). When a pair's active car is behind the player in z, it is hidden and its partner
    /// shown, and the else-if allows at most one swap per pair per frame.
    /// </summary>
    void updateEnemyCar()
    {
        if (Shared.Instance.mode == 2)
        {
            if (AICars2WayOp[0].transform.position.z < CurrentCar.transform.position.z && AICars2WayOp[0].gameObject.activeSelf)
            {
                AICars2WayOp[0].enabled = false;
                AICars2WayOp[0].gameObject.SetActive(false);
                AICars2WayOp[1].enabled = true;
                AICars2WayOp[1].gameObject.SetActive(true);
                Debug.Log("Car 1 active");
            }
            else if (AICars2WayOp[1].transform.position.z < CurrentCar.transform.position.z && AICars2WayOp[1].gameObject.activeSelf)
            {
                AICars2WayOp[1].enabled = false;
                AICars2WayOp[1].gameObject.SetActive(false);
                AICars2WayOp[0].enabled = true;
                AICars2WayOp[0].gameObject.SetActive(true);
                Debug.Log("Car 2 active");
            }

            if (AICars2WayOp[2].transform.position.z < CurrentCar.transform.position.z && AICars2WayOp[2].gameObject.activeSelf)
            {
                AICars2WayOp[2].enabled = false;
                AICars2WayOp[2].gameObject.SetActive(false);
                AICars2WayOp[3].enabled = true;
                AICars2WayOp[3].gameObject.SetActive(true);
                Debug.Log("Car 3 active");
            }
            else if (AICars2WayOp[3].transform.position.z < CurrentCar.transform.position.z && AICars2WayOp[3].gameObject.activeSelf)
            {
                AICars2WayOp[3].enabled = false;
                AICars2WayOp[3].gameObject.SetActive(false);
                AICars2WayOp[2].enabled = true;
                AICars2WayOp[2].gameObject.SetActive(true);
                Debug.Log("Car 4 active");
            }
        }
    }

    /// <summary>
    /// Shows 3 at 0 s, 2 at 1 s, 1 at 2 s and GO at 3 s; each appears at once and fades out over
    /// 0.5 s as the next appears, and Begin runs at 3.5 s. WaitForSeconds uses scaled time, so a
    /// pause during the countdown delays it.
    /// </summary>
    IEnumerator StartRace()
    {
        TweenPanelAlpha.Begin(count3.gameObject, 0, 1);
        yield return new WaitForSeconds(1);
        TweenPanelAlpha.Begin(count3.gameObject, 0.5f, 0);
        TweenPanelAlpha.Begin(count2.gameObject, 0, 1);
        yield return new WaitForSeconds(1);
        TweenPanelAlpha.Begin(count2.gameObject, 0.5f, 0);
        TweenPanelAlpha.Begin(count1.gameObject, 0, 1);
        yield return new WaitForSeconds(1);
        TweenPanelAlpha.Begin(count1.gameObject, 0.5f, 0);
        TweenPanelAlpha.Begin(go.gameObject, 0, 1);
        yield return new WaitForSeconds(.5f);
        TweenPanelAlpha.Begin(go.gameObject, 0.5f, 0);
        isGameStarted = true;
        Begin();
    }

    /// <summary>
    /// Runs every 0.7 s from Begin. It first places the car in a lane band, then counts AI cars it
    /// has just passed in the lane to its right.
    /// </summary>
    public void OverTakes()
    {
        // Lane bands by x: 1 is (-3.7723, -2.2696), 2 is (-2.0485, -0.165), 3 is (0.165, 2.0485)
        // and 4 is (2.2696, 3.7723), with the gaps giving 0. For example, x = 1.0 gives lane 3 and
        // x = 2.1 gives 0. OnHornPress uses the same bands.
        if(CurrentCar.transform.position.x > -3.7723f && CurrentCar.transform.position.x < -2.2696f)
        {
            playerLane = 1;
        }
        else if (CurrentCar.transform.position.x > -2.0485f && CurrentCar.transform.position.x < -0.165f)
        {
            playerLane = 2;
        }
        else if (CurrentCar.transform.position.x > 0.165f && CurrentCar.transform.position.x < 2.0485f)
        {
            playerLane = 3;
        }
        else if (CurrentCar.transform.position.x > 2.2696f && CurrentCar.transform.position.x < 3.7723f)
        {
            playerLane = 4;
        }
        else
        {
            playerLane = 0;
        }
        if (Shared.Instance.mode == 1 || Shared.Instance.mode == 3)
        {

            // An AI counts only if its lane is the player's lane plus one. Lanes 4 and 0 have no
            // such neighbour and count nothing. Nothing records which cars were counted, so a car
            // that stays in the window is counted again on later ticks.
            for (int i = 0; i < AICars.Length; i++)
            {
                if (playerLane == 1)
                {
                    if (AICars[i].lane == 2)
                    {
                        // The AI must be between 1 and 1.8 units to the player's right in x, both
                        // bounds exclusive. For example, player x -3.0 and AI x -1.6 give -1.4,
                        // which passes.
                        if ((CurrentCar.transform.position.x - AICars[i].transform.position.x) > -1.8)
                        {
                            if ((CurrentCar.transform.position.x - AICars[i].transform.position.x) < -1)
                            {
                                // The AI must also be behind the player by less than 5 units in z:
                                // a difference of -2 counts, while -6 or +1 does not.
                                if ((AICars[i].transform.position.z - CurrentCar.transform.position.z) < 0)
                                {
                                    if ((AICars[i].transform.position.z - CurrentCar.transform.position.z) > -5f)
                                    {
                                        overTakeCount += 1;
                                        // isActive is set after the invoke, but the first
                                        // showOvertakeLabel call happens only on a later frame, so it
                                        // sees true and plays the label forward.
                                        InvokeRepeating("showOvertakeLabel", 0, 2.5f);
                                        isActive = true;
                                        overtakeLabel.text = overTakeCount.ToString();
                                    }
                                }
                            }
                        }
                    }
                }
                if (playerLane == 2)
                {
                    if (AICars[i].lane == 3)
                    {
                        if ((CurrentCar.transform.position.x - AICars[i].transform.position.x) > -1.8)
                        {
                            if ((CurrentCar.transform.position.x - AICars[i].transform.position.x) < -1)
                            {
                                if ((AICars[i].transform.position.z - CurrentCar.transform.position.z) < 0)
                                {
                                    if ((AICars[i].transform.position.z - CurrentCar.transform.position.z) > -5f)
                                    {
                                        overTakeCount += 1;
                                        InvokeRepeating("showOvertakeLabel", 0, 2.5f);
                                        isActive = true;
                                        overtakeLabel.text = overTakeCount.ToString();
                                    }
                                }
                            }
                        }
                    }
                }
                if (playerLane == 3)
                {
                    if (AICars[i].lane == 4)
                    {
                        if ((CurrentCar.transform.position.x - AICars[i].transform.position.x) > -1.8)
                        {
                            if ((CurrentCar.transform.position.x - AICars[i].transform.position.x) < -1)
                            {
                                if ((AICars[i].transform.position.z - CurrentCar.transform.position.z) < 0)
                                {
                                    if ((AICars[i].transform.position.z - CurrentCar.transform.position.z) > -5f)
                                    {
                                        overTakeCount += 1;
                                        InvokeRepeating("showOvertakeLabel", 0, 2.5f);
                                        isActive = true;
                                        overtakeLabel.text = overTakeCount.ToString();
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        else if (Shared.Instance.mode == 2)
        {
            // Mode 2 applies the same lane, x and z rule to AICars2Way and then to AICars2WayOp.
            for (int i = 0; i < AICars2Way.Length; i++)
            {
                if (playerLane == 1)
                {
                    if (AICars2Way[i].lane == 2)
                    {
                        if ((CurrentCar.transform.position.x - AICars2Way[i].transform.position.x) > -1.8)
                        {
                            if ((CurrentCar.transform.position.x - AICars2Way[i].transform.position.x) < -1)
                            {
                                if ((AICars2Way[i].transform.position.z - CurrentCar.transform.position.z) < 0)
                                {
                                    if ((AICars2Way[i].transform.position.z - CurrentCar.transform.position.z) > -5f)
                                    {
                                        overTakeCount += 1;
                                        InvokeRepeating("showOvertakeLabel", 0, 2.5f);
                                        isActive = true;
                                        overtakeLabel.text = overTakeCount.ToString();
                                    }
                                }
                            }
                        }
                    }
                }
                if (playerLane == 2)
                {
                    if (AICars2Way[i].lane == 3)
                    {
                        if ((CurrentCar.transform.position.x - AICars2Way[i].transform.position.x) > -1.8)
                        {
                            if ((CurrentCar.transform.position.x - AICars2Way[i].transform.position.x) < -1)
                            {
                                if ((AICars2Way[i].transform.position.z - CurrentCar.transform.position.z) < 0)
                                {
                                    if ((AICars2Way[i].transform.position.z - CurrentCar.transform.position.z) > -5f)
                                    {
                                        overTakeCount += 1;
                                        InvokeRepeating("showOvertakeLabel", 0, 2.5f);
                                        isActive = true;
                                        overtakeLabel.text = overTakeCount.ToString();
                                    }
                                }
                            }
                        }
                    }
                }
                if (playerLane == 3)
                {
                    if (AICars2Way[i].lane == 4)
                    {
                        if ((CurrentCar.transform.position.x - AICars2Way[i].transform.position.x) > -1.8)
                        {
                            if ((CurrentCar.transform.position.x - AICars2Way[i].transform.position.x) < -1)
                            {
                                if ((AICars2Way[i].transform.position.z - CurrentCar.transform.position.z) < 0)
                                {
                                    if ((AICars2Way[i].transform.position.z - CurrentCar.transform.position.z) > -5f)
                                    {
                                        overTakeCount += 1;
                                        InvokeRepeating("showOvertakeLabel", 0, 2.5f);
                                        isActive = true;
                                        overtakeLabel.text = overTakeCount.ToString();
                                    }
                                }
                            }
                        }
                    }
                }
            }

            for (int i = 0; i < AICars2WayOp.Length; i++)
            {
                if (playerLane == 1)
                {
                    if (AICars2WayOp[i].lane == 2)
                    {
                        if ((CurrentCar.transform.position.x - AICars2WayOp[i].transform.position.x) > -1.8)
                        {
                            if ((CurrentCar.transform.position.x - AICars2WayOp[i].transform.position.x) < -1)
                            {
                                if ((AICars2WayOp[i].transform.position.z - CurrentCar.transform.position.z) < 0)
                                {
                                    if ((AICars2WayOp[i].transform.position.z - CurrentCar.transform.position.z) > -5f)
                                    {
                                        overTakeCount += 1;
                                        InvokeRepeating("showOvertakeLabel", 0, 2.5f);
                                        isActive = true;
                                        overtakeLabel.text = overTakeCount.ToString();
                                    }
                                }
                            }
                        }
                    }
                }
                if (playerLane == 2)
                {
                    if (AICars2WayOp[i].lane == 3)
                    {
                        if ((CurrentCar.transform.position.x - AICars2WayOp[i].transform.position.x) > -1.8)
                        {
                            if ((CurrentCar.transform.position.x - AICars2WayOp[i].transform.position.x) < -1)
                            {
                                if ((AICars2WayOp[i].transform.position.z - CurrentCar.transform.position.z) < 0)
                                {
                                    if ((AICars2WayOp[i].transform.position.z - CurrentCar.transform.position.z) > -5f)
                                    {
                                        overTakeCount += 1;
                                        InvokeRepeating("showOvertakeLabel", 0, 2.5f);
                                        isActive = true;
                                        overtakeLabel.text = overTakeCount.ToString();
                                    }
                                }
                            }
                        }
                    }
                }
                if (playerLane == 3)
                {
                    if (AICars2WayOp[i].lane == 4)
                    {
                        if ((CurrentCar.transform.position.x - AICars2WayOp[i].transform.position.x) > -1.8)
                        {
                            if ((CurrentCar.transform.position.x - AICars2WayOp[i].transform.position.x) < -1)
                            {
                                if ((AICars2WayOp[i].transform.position.z - CurrentCar.transform.position.z) < 0)
                                {
                                    if ((AICars2WayOp[i].transform.position.z - CurrentCar.transform.position.z) > -5f)
                                    {
                                        overTakeCount += 1;
                                        InvokeRepeating("showOvertakeLabel", 0, 2.5f);
                                        isActive = true;
                                        overtakeLabel.text = overTakeCount.ToString();
                                    }
                                }
                            }
                        }
                    }
                }
            }
           
        }
    }

    /// <summary>
    /// Driven by the repeating invoke started at an overtake. The first tick plays the label in and
    /// clears isActive; the tick 2.5 s later plays it out, sets isActive back and cancels every
    /// pending call of this name. A new overtake sets isActive to true again, so the next tick
    /// plays the label in rather than out.
    /// </summary>
    void showOvertakeLabel()
    {
        labelTween2.Play(isActive);
        if (isActive)
        {
            isActive = false;
        }
        else
        {
            isActive = true;
            CancelInvoke("showOvertakeLabel");
        }
        
    }

	/// <summary>
	/// Started by LateUpdate while isFast is true. It plays the top-speed label in while fast; on
	/// the first tick after isFast turns false, it cancels every pending call of this name and
	/// plays the label out.
	/// </summary>
	void showTopSpeedLabel () {
        if (isFast)
        {
        }
        else
        {
            CancelInvoke("showTopSpeedLabel");
        }
        labelTween.Play(isFast);
	}

    /// <summary>
    /// LateUpdate runs after all Update calls of the frame, so the HUD reads values set during this
    /// frame's Updates.
    /// </summary>
    void LateUpdate()
    {
        if( isGameStarted )
        {
            UpdateGUI();
            updateEnemyCar();
            // Times each stretch at top speed: reaching MaxSpeed at Time.time 10 and dropping
            // below it at 14.5 adds 4.5 to elapsedTime.
            if (CurrentCar.velo >= CurrentCar.MaxSpeed && !isFast)
            {
                isFast = true;
                timeStart = Time.time;
            }
            else if (CurrentCar.velo < CurrentCar.MaxSpeed && isFast)
            {
                isFast = false;
                timeEnd = Time.time;
                elapsedTime += (timeEnd - timeStart);
                Debug.Log("Invoked");
            }
            if (isFast)
            {
                // Called on every frame while fast, adding another repeating call each time;
                // CancelInvoke by name in showTopSpeedLabel removes all of them. The label shows
                // the current stretch, for example "04.5s" after 4.5 s.
                InvokeRepeating("showTopSpeedLabel", 0.0f, 2.5f);
                timeEnd = Time.time;
                topSpeedLabel.text = (timeEnd - timeStart).ToString("00.0") + "s";
            }
        }
    }

    /// <summary>
    /// Refreshes the HUD every frame while racing. On the first frame the car is destroyed, it runs
    /// the game-over pass that isGameEnd guards.
    /// </summary>
    public void UpdateGUI() {
        if(!CurrentCar.isDestroyed){
            // Distance is the truncated odometer divided by 100, so 12345.6 becomes 12345 and then
            // 123.45. Score is the same truncated value, 12345. Both freeze once the car is
            // destroyed, so the results use the last values shown.
            distance.text = ((int)CurrentCar.distanceCovered / 100f).ToString();
            if ((int)CurrentCar.distanceCovered / 100f < 0)
            {
                distance.text = "0";
            }
            score.text = ((int) CurrentCar.distanceCovered).ToString();
        }
        // The speed readout is velo times 209, truncated; velo 0.5 shows 104.
        speed.text = ((int)(CurrentCar.velo * 209)).ToString();
        // healthPer steps down by one per frame toward CurrentCar.health and is never raised here.
        if (healthPer > CurrentCar.health)
        {
            healthPer--;
            health.text = healthPer.ToString();
        }
        if (CurrentCar.isDestroyed && !isGameEnd)
        {
            isGameEnd = true;
            // Forces the health readout to 0 at game over, including mode 3, where the race ends
            // on time and the health panel is hidden.
            healthPer = 0;
            health.text = healthPer.ToString();
            GameOverScreen.alpha = 1;
            // Only mode 2 hides its traffic at game over.
            if (Shared.Instance.mode == 2)
            {
                for (int i = 0; i < AICars.Length; i++)
                {
                    AICars[i].gameObject.SetActive(false);
                    AICars[i].enabled = false;
                }

                for (int i = 0; i < AICars2Way.Length; i++)
                {
                    AICars2Way[i].gameObject.SetActive(false);
                    AICars2Way[i].enabled = false;
                }

                for (int i = 0; i < AICars2WayOp.Length; i++)
                {
                    AICars2WayOp[i].gameObject.SetActive(false);
                    AICars2WayOp[i].enabled = false;
                }
            }
            if (Shared.Instance.isRemoveAdsDone() == 0)
            {
                
            }
            // The score text is an integer string, so it parses back to the score; for example,
            // "12345" gives 12345, which goes to the leaderboard. A failed report is only logged.
            int rank = System.Convert.ToInt32(float.Parse(score.text));
            Social.ReportScore(rank, "YOUR_LEADERBOARD_ID", (bool success) => { 
                                if (!success)
                                {
                                    Debug.Log("Error");
                                }
            });
            // The pause and camera buttons are turned off while the results screen is up.
            pause.enabled = false;
            cameraButton.enabled = false;
            GameOverDistance.text = distance.text + " KM";
            // Distance pays 10 per unit, overtakes 20 each and top-speed time 10 per second. For
            // example, distance 123.4 gives 1234, 7 overtakes give 140, and 12.34 s gives "12.3"
            // and then 123, for a total of 1497.
            GameOverDistanceMoney.text = (float.Parse(distance.text) * 10).ToString("f0");
            totalSpeed.text = elapsedTime.ToString("00.0") + " S";
            overtake.text = overTakeCount.ToString();
            overtakeMoney.text = (overTakeCount * 20).ToString();
            float temp;
            // The time is rounded to one decimal through the same format the label uses, so the
            // money matches the displayed time.
            if (float.TryParse(elapsedTime.ToString("00.0"), out temp))
            {
				totalSpeedMoney.text = (temp * 10).ToString ();
            }
            // These TryParse calls only check that all three texts are numeric; temp is parsed
            // again below.
            if (float.TryParse(GameOverDistanceMoney.text, out temp) &&
                float.TryParse(overtakeMoney.text, out temp) &&
                float.TryParse(totalSpeedMoney.text, out temp))
            {
                temp = float.Parse(GameOverDistanceMoney.text);
                temp += float.Parse(overtakeMoney.text);
                temp += float.Parse(totalSpeedMoney.text);
                // The total label is written before the multiplier is applied, so with the
                // multiplier active the example shows 1497 while 2994 is added to currency.
                totalMoney.text = temp.ToString();
                if (Shared.Instance.isMultiplier())
                {
                    temp *= 2;
                }
                Shared.Instance.currency += temp;
                Debug.Log("brfore save currency: " + Shared.Instance.currency);
                // SaveScore persists the new currency value.
                Shared.Instance.SaveScore();
                Debug.Log("after save currency: " +Shared.Instance.currency);
            }
        }
    }


    /// <summary>
    /// Switches to camera 2 when camera 1 is active, and to camera 1 for any other value.
    /// </summary>
    public void OnChangeCameraClick() {
        if (SimpleActivatorMenu.Instance.activeCamera == 1)
        {
            SimpleActivatorMenu.Instance.ChangeCamera2();
        }
        else
        {
            SimpleActivatorMenu.Instance.ChangeCamera1();
        }
    }

    /// <summary>
    /// Freezes game time and shows the pause panel, then sets the sound and music icons to scale
    /// one or zero to match their current states.
    /// </summary>
    public void OnPauseClick() 
    {
        Time.timeScale = 0;
        PauseScreen.alpha = 1;
        if (soundstate == ToggleButtonStates.Closed)
        {
            TweenScale.Begin(sound.gameObject, 0, Vector3.zero);
        }
        else
        {
            TweenScale.Begin(sound.gameObject, 0, Vector3.one);
        }
        if (musicstate == ToggleButtonStates.Closed)
        {
            TweenScale.Begin(music.gameObject, 0, Vector3.zero);
        }
        else
        {
            TweenScale.Begin(music.gameObject, 0, Vector3.one);
        }
    }

    /// <summary>
    /// If the control scheme changed while paused, this reloads the current scene so Awake reads
    /// the new Controller pref; otherwise it just unpauses. LoadLevelAsync returns at once, so the
    /// lines after it still run in the current scene.
    /// </summary>
    public void OnPauseScreenRaceClick()
    {
        if (isControlSelected)
        {
            Application.LoadLevelAsync(Application.loadedLevelName);
            isControlSelected = false;
            Time.timeScale = 1;
            SetSelectedControl();
        }
        else
        {
            PauseScreen.alpha = 0;
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// Clears the static isGameStarted before loading scene 1, so the next race waits for its
    /// countdown. It also restores the global listener volume that the sound toggle may have
    /// zeroed.
    /// </summary>
    public void OnGameOverScreenRaceClick()
    {
        GameOverScreen.alpha = 0;
        AudioListener.volume = 1;
        isGameStarted = false;
        Application.LoadLevelAsync(1);
        
    }

    /// <summary>
    /// Plays the horn and asks the nearest AI car in the player's lane band to change lanes. The
    /// gap is signed (AI z minus player z), and the smallest value wins, so a car behind the player
    /// is chosen over any car ahead.
    /// </summary>
    public void OnHornPress()
    {
        hornAudio.pitch = 1f;
        hornAudio.Play();
        TransformCarControllerAI nearestCar = null;
        float distance = 1000000;
        int lane;
        if (CurrentCar.transform.position.x > -3.7723f && CurrentCar.transform.position.x < -2.2696f)
        {
            lane = 1;
        }
        else if (CurrentCar.transform.position.x > -2.0485f && CurrentCar.transform.position.x < -0.165f)
        {
            lane = 2;
        }
        else if (CurrentCar.transform.position.x > 0.165f && CurrentCar.transform.position.x < 2.0485f)
        {
            lane = 3;
        }
        else if (CurrentCar.transform.position.x > 2.2696f && CurrentCar.transform.position.x < 3.7723f)
        {
            lane = 4;
        }
        else
        {
            lane = 0;
        }
        // Modes 1 and 3 search AICars and mode 2 searches AICars2Way, the cars that each mode drives.
        if (Shared.Instance.mode == 1 || Shared.Instance.mode == 3)
        {
            for (int i = 0; i < AICars.Length; i++)
            {
                if (AICars[i].lane == lane)
                {
                    if ((AICars[i].transform.position.z - CurrentCar.transform.position.z) < distance)
                    {
                        distance = (AICars[i].transform.position.z - CurrentCar.transform.position.z);
                        nearestCar = AICars[i];
                    }
                }
            }
        }
        if (Shared.Instance.mode == 2)
        {
            for (int i = 0; i < AICars2Way.Length; i++)
            {
                if (AICars2Way[i].lane == lane)
                {
                    if ((AICars2Way[i].transform.position.z - CurrentCar.transform.position.z) < distance)
                    {
                        distance = (AICars2Way[i].transform.position.z - CurrentCar.transform.position.z);
                        nearestCar = AICars2Way[i];
                    }
                }
            }
        }
        // With no car in the same lane, nearestCar stays null and only the horn plays. Gaps of 8
        // and 30 pick the car at 8, which is under 20, so it moves.
        if (nearestCar != null && distance < 20)
        {
            nearestCar.DecideLaneChanging();
        }
        
    }

    /// <summary>
    /// Saves the sound and music settings, then swaps the pause panel for the quit confirmation
    /// with the pause and camera buttons off. PopupNoClick undoes this swap, and PopupYesClick
    /// leaves the race.
    /// </summary>
    public void OnPauseScreenQuitClick()
    {
        popup.alpha = 1;
        PauseScreen.alpha = 0;
        pause.enabled = false;
        cameraButton.enabled = false;
        PlayerPrefs.SetString("Sound", soundstate == ToggleButtonStates.Open ? "ON" : "OFF");
        PlayerPrefs.SetString("Music", musicstate == ToggleButtonStates.Open ? "ON" : "OFF");
    }

    /// <summary>
    /// Restores the global AudioListener.volume before loading scene 0, since the sound toggle may
    /// have set it to 0.
    /// </summary>
    public void OnGameOverScreenQuitClick()
    {
        AudioListener.volume = 1;
        Application.LoadLevelAsync(0);
    }

    /// <summary>
    /// Quit is reached from the pause screen with time frozen, so timeScale is also set back to 1
    /// before scene 0 loads.
    /// </summary>
    public void PopupYesClick()
    {
        AudioListener.volume = 1;
        Time.timeScale = 1;
        Application.LoadLevelAsync(0);
    }

    /// <summary>
    /// Returns to the pause screen; game time stays frozen until the player resumes.
    /// </summary>
    public void PopupNoClick()
    {
        popup.alpha = 0;
        PauseScreen.alpha = 1;
        pause.enabled = true;
        cameraButton.enabled = true;
    }

    /// <summary>
    /// Turns the three prefs into states: "ON", the default when unset, gives Open and any other
    /// text gives Closed, while Controller "isTilt", also the default, gives Open. Icons are shown
    /// at scale one or hidden at scale zero with zero-length tweens.
    /// </summary>
    public void SetPreferences()
    {
        soundstate = (ToggleButtonStates)(PlayerPrefs.GetString("Sound", "ON").Equals("ON") ? 1 : 0);
        musicstate = (ToggleButtonStates)(PlayerPrefs.GetString("Music", "ON").Equals("ON") ? 1 : 0);
        tiltcontrolstate = (ToggleButtonStates)(PlayerPrefs.GetString("Controller", "isTilt").Equals("isTilt") ? 1 : 0);
        if (soundstate == ToggleButtonStates.Closed)
        {
            TweenScale.Begin(sound.gameObject, 0, Vector3.zero);
        }
        else
        {
            TweenScale.Begin(sound.gameObject, 0, Vector3.one);
        }
        if (musicstate == ToggleButtonStates.Closed)
        {
            TweenScale.Begin(music.gameObject, 0, Vector3.zero);
        }
        else
        {
            TweenScale.Begin(music.gameObject, 0, Vector3.one);
        }
        // control01 is shown for tilt and control02 for the other scheme.
        if (tiltcontrolstate == ToggleButtonStates.Open)
        {
            TweenScale.Begin(control01.gameObject, 0, Vector3.one);
            TweenScale.Begin(control02.gameObject, 0, Vector3.zero);
        }
        else
        {
            TweenScale.Begin(control01.gameObject, 0, Vector3.zero);
            TweenScale.Begin(control02.gameObject, 0, Vector3.one);
        }
    }



    /// <summary>
    /// Sound off sets the global AudioListener.volume to 0, which mutes everything except the music
    /// source that ignores it. The choice is saved right away.
    /// </summary>
    public void OnPauseSoundClick()
    {
        if (soundstate == ToggleButtonStates.Open)
        {
            TweenScale.Begin(sound.gameObject, 0, Vector3.zero);
            soundstate = ToggleButtonStates.Closed;
            PlayerPrefs.SetString("Sound", soundstate == ToggleButtonStates.Open ? "ON" : "OFF");
            AudioListener.volume = 0;
        }
        else
        {
            TweenScale.Begin(sound.gameObject, 0, Vector3.one);
            soundstate = ToggleButtonStates.Open;
            PlayerPrefs.SetString("Sound", soundstate == ToggleButtonStates.Open ? "ON" : "OFF");
            AudioListener.volume = 1;
        }
    }

    /// <summary>
    /// Music is muted through the music source's own volume, so other sounds keep playing.
    /// </summary>
    public void OnPauseMusicClick()
    {
        if (musicstate == ToggleButtonStates.Open)
        {
            TweenScale.Begin(music.gameObject, 0, Vector3.zero);
            musicstate = ToggleButtonStates.Closed;
            PlayerPrefs.SetString("Music", musicstate == ToggleButtonStates.Open ? "ON" : "OFF");
            audioS.volume = 0;
        }
        else
        {
            TweenScale.Begin(music.gameObject, 0, Vector3.one);
            musicstate = ToggleButtonStates.Open;
            PlayerPrefs.SetString("Music", musicstate == ToggleButtonStates.Open ? "ON" : "OFF");
            audioS.volume = 1;
        }
    }

    /// <summary>
    /// Both control buttons flip the same state and swap selectedCtrl between "isTilt" and
    /// "isAnalog"; any other value is left as it is but still saved. The new scheme applies only
    /// after OnPauseScreenRaceClick reloads the scene, which isControlSelected requests.
    /// </summary>
    public void OnPauseControl01Click()
    {
        Debug.Log("OPC1C");
        if (tiltcontrolstate == ToggleButtonStates.Closed)
        {
            TweenScale.Begin(control01.gameObject, 0, Vector3.one);
            TweenScale.Begin(control02.gameObject, 0, Vector3.zero);
            tiltcontrolstate = ToggleButtonStates.Open;
        }
        else
        {
            TweenScale.Begin(control01.gameObject, 0, Vector3.zero);
            TweenScale.Begin(control02.gameObject, 0, Vector3.one);
            tiltcontrolstate = ToggleButtonStates.Closed;
        }
        switch (selectedCtrl)
        {
            case "isTilt":
                selectedCtrl = "isAnalog";
                break;
            case "isAnalog" :
                selectedCtrl = "isTilt";
                break;
        }
        PlayerPrefs.SetString("Controller", selectedCtrl);
        isControlSelected = true;
        
    }

    /// <summary>
    /// Same toggle as OnPauseControl01Click, so either icon switches the scheme.
    /// </summary>
    public void OnPauseControl02Click()
    {
        if (tiltcontrolstate == ToggleButtonStates.Open)
        {
            TweenScale.Begin(control01.gameObject, 0, Vector3.zero);
            TweenScale.Begin(control02.gameObject, 0, Vector3.one);
            tiltcontrolstate = ToggleButtonStates.Closed;
        }
        else
        {
            TweenScale.Begin(control01.gameObject, 0, Vector3.one);
            TweenScale.Begin(control02.gameObject, 0, Vector3.zero);
            tiltcontrolstate = ToggleButtonStates.Open;
        }
        switch (selectedCtrl)
        {
            case "isTilt":
                selectedCtrl = "isAnalog";
                break;
            case "isAnalog":
                selectedCtrl = "isTilt";
                break;
        }
        PlayerPrefs.SetString("Controller", selectedCtrl);
        isControlSelected = true;
        
    }

    /// <summary>
    /// Shows one of the two control objects, so Ctrls needs at least two entries. An unknown
    /// selectedCtrl value changes neither object.
    /// </summary>
    void SetSelectedControl()
    {
        switch (selectedCtrl)
        {
            case "isTilt":
                Ctrls[0].SetActive(true);
                Ctrls[1].SetActive(false);
                break;
            case "isAnalog":
                Ctrls[0].SetActive(false);
                Ctrls[1].SetActive(true);
                break;
        }
    }

    public void nothingDone()
    {
    }
}
