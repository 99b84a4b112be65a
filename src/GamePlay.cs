/*
 * Runs one level of a vehicle-and-animal parking game. The Initializ coroutine reads saved
 * progress and spawns the vehicle, the animal and hidden parking spots from TrollyManagement
 * tables. It then runs a start countdown and gives control to the animal, and activeCarControll
 * later switches control to the vehicle. PlayerPrefs carry coins, per-car progress, total score
 * and the tutorial count between scenes, while public static fields hold run state any script can
 * read. Every panel change goes through SetActiveItem, with lastUi recording the last layout, and
 * LeveComplete, Timeup and levelFailed each clear GameStart first so only the first ending scores
 * the run and shows an ad.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GamePlay : MonoBehaviour {
    /// <summary>
    /// Static run flag: cleared in Start, set in loadCar and again after the countdown, and cleared
    /// by the first level ending so later ending calls return early.
    /// </summary>
    public static bool GameStart;
    /// <summary>
    /// Parking spots still to fill; Initializ sets it to totalParking, enemyDown counts it down,
    /// and LeveComplete proceeds only at zero.
    /// </summary>
    public static int ParkingAreaLeft;
    public static GameObject parkingBG;
    public static int levelDone;
    public static bool trollyAttached;
    /// <summary>
    /// Countdown images placed on UI[6]: index 0 first, then index 1 one second later.
    /// </summary>
    public Sprite[] StartSprite;
    [HideInInspector]
    public GameObject PlayerVehicle; 

    [HideInInspector]
    public GameObject PlayerAnimal;
    [HideInInspector]
    public int CarNumber;
    [HideInInspector]
    public int currentlevel;
    public GameObject[] UI;
    public GameObject[] Players;
    public GameObject[] AnimalPlayers;
    public GameObject[] tut;
    public GameObject arrow;
    public GameObject shadow;
    public GameObject Force;
    public GameObject EnemyContainer;
    /// <summary>
    /// Animal prefab index for levels 1 to 20, cycling 0 to 3; level 5 reads entry 4 and so gets
    /// animal 0.
    /// </summary>
    private int[] LevelAnimalNumber = new int[] { 0, 1, 2, 3, 0, 1, 2, 3, 0, 1, 2, 3, 0, 1, 2, 3, 0, 1, 2, 3 };
    private Image CollisionSprite;
    private Text PText;
    private Text fps;
    private Text parking_txt;
    private Text Coin_txt;
    private Text Level_Text;

    private bool sceneLoaded;
    private bool showTime;
    /// <summary>
    /// Sized to the level path length, but the first path entry places the vehicle, so the last
    /// slot stays null; a two-entry path gives one spot at index 0 and null at index 1.
    /// </summary>
    private GameObject[] parkingArea;
    private GameObject player;
    private int totalParking;
    private int totalParked;

    private int levelname;
    private int life;
    private int lastUi;
    private int totalCoin;
    private int levelscore;

    /// <summary>
    /// Scratch list of UI indices handed to SetActiveItem.
    /// </summary>
    private int[] tempObj;
    /* LEVEL TIMER */
    
    private int[,] levelTimer = new int[,]
    {
        { 40,35,50,30,50,65,40,60,50,65,90,55,50,50,60,50,55,55,60,60 },
        { 40,35,50,30,50,65,40,60,50,65,90,55,50,50,60,50,55,55,60,60 },
        { 110,60,110,85,130,80,120,75,110,100,130,130,115,95,150,90,120,130,115,95}
    };
    /// <summary>
    /// Rows are car numbers 1 to 3 and columns are levels 1 to 20; a level's time budget is
    /// levelTimer plus extraTime plus 10, so car 3 on level 1 gets 110 + 25 + 10 = 145 seconds, and
    /// showScore recomputes the same sum.
    /// </summary>
    private int[,] extraTime = new int[,]
    {
        { 50,50,45,45,40,40,35,35,30,30,25,25,20,20,15,15,10,10,5,5 },
        { 25,25,22,22,20,20,16,16,15,15,12,12,10,10,7,7,5,5,5,5},
        { 25,25,22,22,20,20,16,16,15,15,12,12,10,10,7,7,5,5 ,5,5}
    };
    public GameObject _EnemyPosition;
    public GameObject[] Enemy_;
    public GameObject[] Arrow;
    public GameObject Camera;

    /* Tutorial */
    public int uicheck;

    /// <summary>
    /// Resets time scale and per-run statics before Initializ depends on them; the ADadmob and
    /// soundControll components must sit on this same object. Stores camera mode 1, which
    /// deactivateAnimalControlls later changes to 2.
    /// </summary>
    void Start() {
        Ad = GetComponent<ADadmob>();
        GameStart = false;
        Time.timeScale = 1;
        sceneLoaded = false;
        levelDone = 0;
        StartCoroutine(Initializ());
        PlayerPrefs.SetInt("camera", 1);
        Arrow[0].SetActive(false);
        soundhandler = GetComponent<soundControll>();
        soundhandler.sound_();
    }

    /// <summary>
    /// Next free slot in parkingArea while loadCar fills it; playerPlaced marks that the first path
    /// point has already gone to the vehicle.
    /// </summary>
    private int parkingAreaAdded;
    private bool playerPlaced;

    void Update() {
        // Index of the current spot: with totalParking 1 and ParkingAreaLeft 1 it is 0, and after
        // enemyDown it becomes 1, which holds null, so the Unity null check skips LookAt.
        if (GameStart && parkingArea.Length > 0 && sceneLoaded && parkingArea[totalParking - ParkingAreaLeft]) {
            arrow.transform.LookAt(parkingArea[totalParking - ParkingAreaLeft].transform);
        }
        // Escape toggles pause depending on whether the pause panel UI[3] is showing, but only
        // once setup has finished.
        if (Input.GetKeyDown(KeyCode.Escape) && sceneLoaded) {
            RandomAd.AdLoaded = false;
            if (!UI[3].activeSelf) {
                Pause();
            } else {
                Resume();
            }
        }
    }



    /// <summary>
    /// Order matters: trollyData must be set before loadCar reads its tables, and loadGameAssets
    /// needs the CarNumber and currentlevel that loadCar sets.
    /// </summary>
    IEnumerator Initializ() {
        trollyData = GetComponent<TrollyManagement>();
        loadCar();
        loadGameAssets();
        tempObj = new int[] { 6 };
        SetActiveItem(tempObj);
        lastUi = 6;
        arrowDistance(0);
        yield return new WaitForSeconds(0.1f);
        // The three car scripts are looked up by type name after a short wait; each must exist on
        // the vehicle prefab or enabling it fails.
        MonoBehaviour carControll = PlayerVehicle.GetComponent("CarController") as MonoBehaviour;
        MonoBehaviour carAudio = PlayerVehicle.GetComponent("CarAudio") as MonoBehaviour;
        MonoBehaviour carUserControl = PlayerVehicle.GetComponent("CarUserControl") as MonoBehaviour;
        carControll.enabled = true;
        carAudio.enabled = true;
        carUserControl.enabled = true;
        GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("VolumeLevel");
        GetComponent<AudioSource>().enabled = true;
        yield return new WaitForSeconds(1);
        Ad.LoadInterstitialAd();

        /* Tutorial */
        uicheck = PlayerPrefs.GetInt("UIcheck");
        // The last parkingArea slot is never filled, so the spot count is its length minus one.
        totalParking = parkingArea.Length - 1;
        ParkingAreaLeft = totalParking;
        // Countdown: image 0, then image 1 a second later, and play starts one more second after
        // that.
        UI[6].gameObject.GetComponent<Image>().overrideSprite = StartSprite[0];
        yield return new WaitForSeconds(1);
        UI[6].gameObject.GetComponent<Image>().overrideSprite = StartSprite[1];

        // Only the first spot is revealed; any others stay inactive.
        parkingArea[0].SetActive(true);

        yield return new WaitForSeconds(1);
        GameStart = true;
        updateStatus();
        // On level 1 the tutorial overlay UI[10] is added while the saved dismissal count is 5 or
        // less.
        if (currentlevel == 1 && uicheck <= 5) {
            tempObj = new int[] { 5, 13, 10 };
            SetActiveItem(tempObj);
            tutorial();
            lastUi = 13;
        } else {
            tempObj = new int[] { 5, 13 };
            SetActiveItem(tempObj);
            lastUi = 13;
        }
        // Play begins in animal mode, and the vehicle's body becomes subject to physics.
        animalControl = true;
        carControl = false;
        PlayerVehicle.GetComponent<Rigidbody>().isKinematic = false;
        sceneLoaded = true;



        // Opens the back gate for four seconds so the animal can board; it stays open until the load zone closes it.
        BackGateMotion backGateMotion = (BackGateMotion)FindObjectOfType(typeof(BackGateMotion));
        backGateMotion.doorOpenOnStart = true;
        backGateMotion.doorAnimation = true;
        Debug.Log(backGateMotion.doorOpenOnStart + " backGateMotion.doorOpenOnStart");

        yield return new WaitForSeconds(4);

        backGateMotion.doorOpenOnStart = false;
        backGateMotion.doorAnimation = backGateMotion.doorAnimationOnTrigger;

    }

    /// <summary>
    /// Switches from animal to vehicle mode, shows the second arrow and the car HUD (UI[5] and
    /// UI[9]), and shows the tutorial on level 1 under the same count rule.
    /// </summary>
    public void activeCarControll() {

        Arrow[0].SetActive(true);
        carControl = true;
        animalControl = false;

        if (currentlevel == 1 && uicheck <= 5) {
            tempObj = new int[] { 5, 9, 10 };
            SetActiveItem(tempObj);
            lastUi = 9;
            tutorial();
        } else {
            tempObj = new int[] { 5, 9 };
            SetActiveItem(tempObj);
            lastUi = 9;
        }
    }

    /// <summary>
    /// Makes the animal ride along: disables its controller, moves this object under the vehicle,
    /// and parents the animal to the trolley object for car 3 or to the vehicle otherwise. Removing
    /// its Rigidbody stops physics from moving it separately.
    /// </summary>
    public void deactivateAnimalControlls() {

        AnimalController animalController = PlayerAnimal.transform.GetChild(0).GetComponent<AnimalController>();
        animalController.enabled = false;
        transform.parent = PlayerVehicle.transform;

        if (CarNumber == 3) {
            GameObject trolly = GameObject.Find("TruckTrolley4");
            PlayerAnimal.transform.parent = trolly.transform;
        } else {

            PlayerAnimal.transform.parent = PlayerVehicle.transform;
        }
        Destroy(PlayerAnimal.GetComponent<Rigidbody>());
        PlayerPrefs.SetInt("camera", 2);
    }



    /// <summary>
    /// Rebuilds every HUD label from current values, reading coins from saved prefs.
    /// </summary>
    public void updateStatus() {
        Coin_txt.text = PlayerPrefs.GetInt("Coin") + string.Empty;
        PText.text = "Life : " + life;
        parking_txt.text = "P : " + ParkingAreaLeft;
        Level_Text.text = "LEVEL : " + currentlevel;
    }

    /// <summary>
    /// Does nothing after level 1. Animal mode shows tut[2]; car mode shows tut[1] when the saved
    /// Controller value is 0, and tut[0] otherwise.
    /// </summary>
    public void tutorial() {
        int controllCheck = PlayerPrefs.GetInt("Controller");
        if (currentlevel > 1)
            return;
        if (animalControl) {
            Debug.Log(animalControl + " animalControl");
            tut[2].SetActive(true);
            tut[1].SetActive(false);
            tut[0].SetActive(false);
        }
        if (carControl) {
            Debug.Log(controllCheck + " control");
            if (controllCheck == 0) {
                tut[0].SetActive(false);
                tut[1].SetActive(true);
                tut[2].SetActive(false);
            } else {
                tut[0].SetActive(true);
                tut[1].SetActive(false);
                tut[2].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Counts a dismissal in saved UIcheck and restores the HUD for the current mode.
    /// </summary>
    public void hideTutorial() {
        PlayerPrefs.SetInt("UIcheck", PlayerPrefs.GetInt("UIcheck") + 1);
        if (animalControl) {
            tempObj = new int[] { 5, 13 };
            SetActiveItem(tempObj);
            lastUi = 13;
        } else if (carControl) {
            tempObj = new int[] { 5, 9 };
            SetActiveItem(tempObj);
            lastUi = 9;
        }
    }

    /// <summary>
    /// Raises the run's coin total by 100, adds that total to the saved coins and refreshes the
    /// labels.
    /// </summary>
    public void coinCollect() {
        totalCoin += 100;
        int altCoin_ = PlayerPrefs.GetInt("Coin") + totalCoin;
        PlayerPrefs.SetInt("Coin", altCoin_);
        Debug.Log(totalCoin);
        updateStatus();

    }

    private TrollyManagement trollyData;

    /// <summary>
    /// Places the arrow at the offset for this car and index i; cars 1 and 2 have only index 0,
    /// while car 3 has 0 and 1.
    /// </summary>
    public void arrowDistance(int i) {
        arrow.transform.localPosition = trollyData.arrowDistance[CarNumber - 1][i];

    }

    /// <summary>
    /// Spawns the level's animal 20 units back along this object's local z, then makes this object
    /// a child of the animal at its origin so it follows the animal.
    /// </summary>
    public void loadAnimal() {
        PlayerAnimal = Instantiate(AnimalPlayers[LevelAnimalNumber[currentlevel - 1]], transform.position, transform.rotation);
        PlayerAnimal.transform.parent = transform;
        PlayerAnimal.transform.localPosition = new Vector3(PlayerAnimal.transform.localPosition.x, PlayerAnimal.transform.localPosition.y, PlayerAnimal.transform.localPosition.z - 20);
        PlayerAnimal.transform.parent = null;
        transform.parent = PlayerAnimal.transform;
        transform.localPosition = new Vector3(0, 0, 0);

    }

    /// <summary>
    /// levelname is the next unlocked level for the selected car, saved progress plus one, so a
    /// Car2Level of 4 gives 5. Other car numbers fall back to LevelCompleted, but Players[CarNumber
    /// - 1] still needs an index in range.
    /// </summary>
    public void loadCar() {
        CarNumber = PlayerPrefs.GetInt("car");
        if (CarNumber == 1) {
            levelname = PlayerPrefs.GetInt("Car1Level") + 1;
            Debug.Log(levelname + " levelname");
        } else if (CarNumber == 2) {
            levelname = PlayerPrefs.GetInt("Car2Level") + 1;
            Debug.Log(levelname + " levelname");
        } else if (CarNumber == 3) {
            levelname = PlayerPrefs.GetInt("Car3Level") + 1;
            Debug.Log(levelname + " levelname");
        } else {
            levelname = PlayerPrefs.GetInt("LevelCompleted") + 1;
        }
        PlayerVehicle = Instantiate(Players[CarNumber - 1], transform.position, transform.rotation);
        transform.parent = PlayerVehicle.transform;
        PlayerPrefs.SetString("carName", PlayerVehicle.name);
        GameStart = true;
        ParkingTrigger.PlayerCar = PlayerVehicle;

        // Hides the spawn-point markers so path points stay invisible.
        for (int t = 0; t < _EnemyPosition.transform.childCount; t++) {
            _EnemyPosition.transform.GetChild(t).GetComponent<Renderer>().enabled = false;

        }
        currentlevel = PlayerPrefs.GetInt("CurrentLevel");
        parkingArea = new GameObject[trollyData.levelPath[currentlevel - 1].Length];
        // The first path entry is the child index where the vehicle starts, and each later entry
        // spawns an inactive Enemy_[0] spot under EnemyContainer; level 1's path {0,10} puts the
        // vehicle at child 0 and one spot at child 10.
        for (int t = 0; t < trollyData.levelPath[currentlevel - 1].Length; t++) {
            if (!playerPlaced) {
                playerPlaced = true;
                PlayerVehicle.transform.rotation = _EnemyPosition.transform.GetChild(trollyData.levelPath[currentlevel - 1][0]).transform.rotation;
                PlayerVehicle.transform.position = _EnemyPosition.transform.GetChild(trollyData.levelPath[currentlevel - 1][0]).transform.position;
            } else {
                var parkingSpot = Instantiate(Enemy_[0], _EnemyPosition.transform.GetChild(trollyData.levelPath[currentlevel - 1][t]).transform.position, _EnemyPosition.transform.GetChild(trollyData.levelPath[currentlevel - 1][t]).transform.rotation);
                parkingSpot.transform.parent = EnemyContainer.transform;
                parkingSpot.SetActive(false);
                parkingArea[parkingAreaAdded] = parkingSpot;
                parkingAreaAdded++;
            }
        }

        // Spawning the animal needs currentlevel, so it runs last.
        loadAnimal();
    }

    /// <summary>
    /// Starts the timer with the level's time budget and gives three lives. It then finds the HUD
    /// labels by object name and fills them, so those named objects must exist in the scene.
    /// </summary>
    public void loadGameAssets() {
        timer.currentLevel = currentlevel;
        timer.timeLeft = levelTimer[CarNumber - 1, currentlevel - 1] + extraTime[CarNumber - 1, currentlevel - 1] + 10;
        CollisionSprite = GameObject.Find("CollisionSprite").GetComponent<Image>();
        CollisionSprite.enabled = false;
        life = 3;
        PText = GameObject.Find("P_txt").GetComponent<Text>();
        PText.resizeTextMaxSize = 12;
        parking_txt = GameObject.Find("parking_txt").GetComponent<Text>();
        parking_txt.resizeTextMaxSize = 12;
        Coin_txt = GameObject.Find("coin_txt").GetComponent<Text>();
        Coin_txt.resizeTextMaxSize = 12;
        Level_Text = GameObject.Find("Distance_mesh").GetComponent<Text>();
        Level_Text.resizeTextForBestFit = true;
        Level_Text.resizeTextMaxSize = 12;
        Level_Text.horizontalOverflow = HorizontalWrapMode.Overflow;
        updateStatus();
    }

    /// <summary>
    /// Closes a warning popup: restarts time and restores the layout in lastUi, re-showing UI[5]
    /// alongside the 9 or 13 HUD.
    /// </summary>
    public void warning_cancel() {
        Time.timeScale = 1;
        RandomAd.AdLoaded = false;
        if (lastUi == 9) {
            tempObj = new int[] { 5, 9 };
            SetActiveItem(tempObj);
        } else if (lastUi == 13) {
            tempObj = new int[] { 5, 13 };
            SetActiveItem(tempObj);
        } else {
            tempObj = new int[] { lastUi };
            SetActiveItem(tempObj);
        }
    }
    public void Quit_app() {
        Time.timeScale = 1;
        Application.LoadLevel("LevelSelection");

    }

    /// <summary>
    /// Called once per filled spot: one fewer left, one more parked, plus 100 coins.
    /// </summary>
    public void enemyDown() {
        ParkingAreaLeft--;
        totalParked++;
        coinCollect();
    }

    /// <summary>
    /// Lives never drop below zero. After the 1.5-second flash with no lives left, a player holding
    /// 100 or more coins gets the extra-life panel UI[11]; otherwise the level fails if it is still
    /// running.
    /// </summary>
    public IEnumerator collisioneffect() {
        if (life > 0) {
            life--;
        }

        updateStatus();
        CollisionSprite.enabled = true;

        yield return new WaitForSeconds(1.5f);
        CollisionSprite.enabled = false;

        if (life <= 0 && PlayerPrefs.GetInt("Coin") >= 100) {
            tempObj = new int[] { 11 };
            SetActiveItem(tempObj);
            lastUi = 11;
        } else if (life <= 0 && GameStart) {
            levelFailed();
        }
    }

    /// <summary>
    /// Spends 100 coins for one life and returns to the current mode's HUD, or fails the level
    /// without enough coins. Ignored once play has ended or while the failed panel UI[1] is up.
    /// </summary>
    public void getMoreLife() {
        if (!GameStart || lastUi == 1)
            return;

        PlayerVehicle.GetComponent<Rigidbody>().drag = .05f;
        if (PlayerPrefs.GetInt("Coin") >= 100 && lastUi != 1) {
            life++;
            int updateCoin = PlayerPrefs.GetInt("Coin");

            PlayerPrefs.SetInt("Coin", updateCoin - 100);
            updateStatus();
            if (animalControl) {
                tempObj = new int[] { 5, 13 };
                SetActiveItem(tempObj);
                lastUi = 13;
            } else if (carControl) {
                tempObj = new int[] { 5, 9 };
                SetActiveItem(tempObj);
                lastUi = 9;
            }
        } else {
            levelFailed();
        }
    }

    public void cancelMoreLife() {
        levelFailed();
    }


    /// <summary>
    /// Offers the extra-time panel UI[12] only when the player can pay; otherwise it goes straight
    /// to time-up.
    /// </summary>
    public void getMoreTimePanel() {
        if (PlayerPrefs.GetInt("Coin") >= 100) {
            tempObj = new int[] { 12 };
            SetActiveItem(tempObj);
            lastUi = 12;
        } else {
            Timeup();
        }
    }


    /// <summary>
    /// Adds 20 seconds for 100 coins and restores the mode HUD, or ends with time-up without enough
    /// coins.
    /// </summary>
    public void getMoreTime() {
        if (!GameStart)
            return;

        PlayerVehicle.GetComponent<Rigidbody>().drag = .05f;
        if (PlayerPrefs.GetInt("Coin") >= 100) {
            timer.timeLeft += 20;
            int updateCoin = PlayerPrefs.GetInt("Coin");

            PlayerPrefs.SetInt("Coin", updateCoin - 100);
            updateStatus();
            if (animalControl) {
                tempObj = new int[] { 5, 13 };
                SetActiveItem(tempObj);
                lastUi = 13;
            } else if (carControl) {
                tempObj = new int[] { 5, 9 };
                SetActiveItem(tempObj);
                lastUi = 9;
            }
        } else {
            Timeup();
        }
    }

    public void cancelMoreTime() {
        Timeup();
    }

    /// <summary>
    /// Each UI element is switched off, then back on if its index is in obj; indices outside UI are
    /// ignored. Passing {5,13} leaves only UI[5] and UI[13] active.
    /// </summary>
    public void SetActiveItem(int[] obj) {
        for (int i = 0; i < UI.Length; i++) {
            UI[i].SetActive(false);
            for (int j = 0; j < obj.Length; j++) {
                if (obj[j] == i)
                    UI[i].SetActive(true);
            }
        }
    }
    /// <summary>
    /// Freezes the game with timeScale 0 and shows only the pause panel UI[3].
    /// </summary>
    public void Pause() {
        Ad.ShowInterstitialAd();
        RandomAd.AdLoaded = false;
        Debug.Log("Pause");
        Time.timeScale = 0;
        tempObj = new int[] { 3 };
        SetActiveItem(tempObj);
        lastUi = 3;
        soundhandler.muteSound();
    }
    /// <summary>
    /// Reloads an interstitial so the next Pause or level ending has one ready.
    /// </summary>
    public void Resume() {
        Time.timeScale = 1;
        if (animalControl) {
            tempObj = new int[] { 5, 13 };
            SetActiveItem(tempObj);
            lastUi = 13;
        } else if (carControl) {
            tempObj = new int[] { 5, 9 };
            SetActiveItem(tempObj);
            lastUi = 9;
        }
        soundhandler.muteSound();
        Ad.LoadInterstitialAd();
    }

    /// <summary>
    /// Saves the next level number and reloads this scene; unlocking progress happens in
    /// LeveComplete instead.
    /// </summary>
    public void Next() {
        Debug.Log("Next");
        PlayerPrefs.SetInt("CurrentLevel", currentlevel + 1);
        Application.LoadLevel(Application.loadedLevelName);
    }
    public void Retry() {
        Time.timeScale = 1;
        Application.LoadLevel(Application.loadedLevelName);
        Debug.Log("Retry");
    }
    public void Level() {
        Debug.Log("Level");
        Time.timeScale = 1;
        Application.LoadLevel("LevelSelection");
    }
    public void Menu() {
        Debug.Log("Menu");
        Time.timeScale = 1;
        Application.LoadLevel("MainMenu");
    }
    /// <summary>
    /// Proceeds only when every spot is filled and play is still running. Progress advances only
    /// when the played level equals levelname and is below 20: with levelname 5, finishing level 5
    /// stores 5, while replaying level 3 changes nothing.
    /// </summary>
    public void LeveComplete() {
        if (ParkingAreaLeft != 0) {
            return;
        }
        if (!GameStart) {
            return;
        }
        GameStart = false;
        PlayerVehicle.GetComponent<Rigidbody>().drag = 5;
        if (levelname == currentlevel && currentlevel < 20) {
            if (CarNumber == 1) {
                int level_ = PlayerPrefs.GetInt("Car1Level");
                PlayerPrefs.SetInt("Car1Level", level_ + 1);
            } else if (CarNumber == 2) {
                int level_ = PlayerPrefs.GetInt("Car2Level");
                PlayerPrefs.SetInt("Car2Level", level_ + 1);
            } else if (CarNumber == 3) {
                int level_ = PlayerPrefs.GetInt("Car3Level");
                PlayerPrefs.SetInt("Car3Level", level_ + 1);
            } else {
                int level_ = PlayerPrefs.GetInt("LevelCompleted");
                PlayerPrefs.SetInt("LevelCompleted", level_ + 1);
            }
        }
        // Level 20 shows the final panel UI[2]; other levels show UI[0].
        if (currentlevel == 20) {
            tempObj = new int[] { 2 };
            SetActiveItem(tempObj);
            lastUi = 2;
        } else {
            tempObj = new int[] { 0 };
            SetActiveItem(tempObj);
            lastUi = 0;
        }
        saveScore(1);
        Ad.ShowInterstitialAd();
        Achivement();
    }

    /// <summary>
    /// Shows the time-up panel UI[4] and scores only the parked spots.
    /// </summary>
    public void Timeup() {
        if (!GameStart)
            return;
        GameStart = false;
        tempObj = new int[] { 4 };
        lastUi = 4;
        SetActiveItem(tempObj);
        saveScore(2);
        Ad.ShowInterstitialAd();
    }

    /// <summary>
    /// Disables the vehicle's CarGameplay and shows the failed panel UI[1].
    /// </summary>
    public void levelFailed() {
        if (!GameStart)
            return;

        GameStart = false;
        CarGameplay carGameplay = PlayerVehicle.GetComponent<CarGameplay>();
        carGameplay.enabled = false;

        tempObj = new int[] { 1 };
        lastUi = 1;
        SetActiveItem(tempObj);
        saveScore(2);
        Ad.ShowInterstitialAd();
    }

    /// <summary>
    /// gameState 1 is completion and 2 is failure or time-up. One spot parked, 2 lives and 37.6
    /// seconds left give 1000 + 1000 + 370 = 2370 on completion, or 1000 otherwise, and the result
    /// is added to the saved TotalScore.
    /// </summary>
    public void saveScore(int gameState) {
        if (gameState == 1) {

            levelscore = (totalParked * 1000) + (life * 500) + ((int)timer.timeLeft * 10);

        } else if (gameState == 2) {
            levelscore = totalParked * 1000;
        }

        /* SAVE SCORE*/
        int score = PlayerPrefs.GetInt("TotalScore") + levelscore;

        /* SHOW SCORE*/
        Text score_txt = GameObject.Find("score_txt").GetComponent<Text>();
        score_txt.text = "Score : " + levelscore;
        score_txt.resizeTextMaxSize = 15;
        PlayerPrefs.SetInt("TotalScore", score);


        StartCoroutine(showScore());
    }

    /// <summary>
    /// Slows the vehicle with drag 5, then every two seconds freezes it and swaps the label between
    /// score and time used, restarting itself each round. Time used is the budget minus timeLeft,
    /// for example 145 - 37 = 108.
    /// </summary>
    public IEnumerator showScore() {
        PlayerVehicle.GetComponent<Rigidbody>().drag = 5;

        yield return new WaitForSeconds(2);
        PlayerVehicle.GetComponent<Rigidbody>().isKinematic = true;
        Text score = GameObject.Find("score_txt").GetComponent<Text>();
        if (showTime) {
            score.text = "Score : " + levelscore;
        }
        if (!showTime) {
            score.text = "Time : " + (levelTimer[CarNumber - 1, currentlevel - 1] + extraTime[CarNumber - 1, currentlevel - 1] + 10 - ((int)timer.timeLeft));
        }
        showTime = !showTime;
        StartCoroutine(showScore());
    }

    /// <summary>
    /// Opens a store page chosen by RandomAd.AdNumber 0 to 7; any other value does nothing.
    /// </summary>
    public void AD1() {

        if (RandomAd.AdNumber == 0) {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.dordelix.cityhelicoptersimulatorgame");
        } else if (RandomAd.AdNumber == 1) {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.dordelix.flightflypilotsimulator&hl=en");
        } else if (RandomAd.AdNumber == 2) {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.dordelix.flightflysim");
        } else if (RandomAd.AdNumber == 3) {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.dordelix.flightsimulator&hl=en");
        } else if (RandomAd.AdNumber == 4) {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.dordelix.forageharvestersimulator");
        } else if (RandomAd.AdNumber == 5) {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.dordelix.hillClimbdirttrucker");
        } else if (RandomAd.AdNumber == 6) {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.dordelix.planeparkingsimulator");
        } else if (RandomAd.AdNumber == 7) {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.dordelix.trainsimulatordrive");
        }
    }

    /// <summary>
    /// Level achievements read only Car1Level (10 and 20), and score achievements read TotalScore
    /// at 100000, 200000 and 500000; every threshold passed is requested again on each completion.
    /// </summary>
    void Achivement() {
        int level = PlayerPrefs.GetInt("Car1Level");
        if (level >= 10) {
            SA_Singleton<GooglePlayManager>.instance.UnlockAchievement("achievement_10");
        }
        if (level >= 20) {
            SA_Singleton<GooglePlayManager>.instance.UnlockAchievement("achievement_20");
        }
        int score = PlayerPrefs.GetInt("TotalScore");
        if (score >= 100000) {
            SA_Singleton<GooglePlayManager>.instance.UnlockAchievement("achievement_100000");
        }
        if (score >= 200000) {
            SA_Singleton<GooglePlayManager>.instance.UnlockAchievement("achievement_200000");
        }
        if (score >= 500000) {
            SA_Singleton<GooglePlayManager>.instance.UnlockAchievement("achievement_500000");
        }
    }
    
    ADadmob Ad;
    soundControll soundhandler;
    private GameObject carload;
    /// <summary>
    /// These two flags select the animal or vehicle HUD; Initializ sets animal mode and
    /// activeCarControll switches to the vehicle.
    /// </summary>
    bool animalControl = false;
    bool carControl = false;
}
