using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Linq;
#if !DISABLESTEAMWORKS //use for device builds
using Steamworks;
#endif
using EZCameraShake;
#if UNITY_EDITOR 
using UnityEditor;
#endif

public class GameManager : MonoBehaviour {
    SteamStatsAndAchievements m_StatsAndAchievements = null;
    public static GameManager Instance = null;
    public enum ControlType { Gamepad, Keyboard, Touch, AIM };
    public enum GamePhase { Null, Freeride, Chase, GameOver, Paused, Win, WinResult, Lose, LoseResult };
    bool tutorial;
    bool testLevel;
    public ControlType currentControl;
    public bool debugNoCops, useGamepad = true, lukko;
    public GameObject player;
    public Transform playerTransform;
    public Vector3 safeZonePos = Vector3.zero;
    public GamePhase currentPhase, prevPhase;
    public bool playerOnSafezone;
    public float catchMeter, catchMeterMax = 5f, boostMeter, boostMeterMax = 2f;
    public int currentHitpoints;
    public float maxHitpoints = 7f;
    public bool gameRunning = false;
    public float playerSpeed = 1;
    float restartDelay = 2.1f, gameOverTime, gameOverAt;
    public bool restart, gameOver, gameStarted, win;
    public int moneyGoal = 500;
    public bool minMoneyCollected;
    public GameObject heistGoalPrefab;
    public string currentStage = "tutorial";
    float chaseTime, bestTime, waveTimeStep = 20f, nextWaveTime = 20f;
    bool timeRecord, loadingDone;
    int maxMoney = 999999;
    public int score, kills;
    public bool newRecord, isPaused, unpausing;
    public Vector3 playerVelocity;
    public float playerMagnitude;
    public bool mobileCtrl, raiders, helicopters;
    bool cops;
    public int currentObstacles, maxObstacles, destruction;
    int destructionBonus;
    public int currentWave, currentMoney;
    public float NPCFireRate = 1f, helicoperFireRate = 0.03f;
    float minNPCFireRate = 0.05f;
    private int stashMoney;
    public float moneyMultiplier = 0;
    int moneyBagsCollected, moneyBagLocations = 0;
    public int maxBullets = 10;
    int bulletsShot;
    public int damageTaken, carsCrashed, secretsFound, secretsTotal;
    bool compassActivated;
    public bool currentCompass;
    public int currentBullets;
    public int currentEnemies;
    int maxEnemies;
    public AudioClip waveUpSFX, moneyUpSFX, spendMoneySFX, gainMoneySFX;
    public Image damageImage;
    public float flashSpeed = 5f;
    Color flashColour = new Color(1f, 0f, 0f, 0.45f);
    Color flashBlueColour = new Color(0f, 0f, 1f, 0.35f);

    public GameObject flameBubble;
    public GameObject[] explosion, dust, vehicleParts; // Different kind of explosions 
    public GameObject forceExplosion;
    public GameObject[] concreteDebris; //0:pieces 1:shards 2:dust
    public GameObject stoneShatter;
    public GameObject[] woodDebris;
    public GameObject[] glassDebris;
    public GameObject mediumFire, dustExplosion;
    public GameObject pommi, emp;
    bool survivorDone;
    float CPM;
    public bool playerCarPopulated;
    // SteamStuff
    protected Callback<GameOverlayActivated_t> m_GameOverlayActivated;
    private CallResult<NumberOfCurrentPlayers_t> m_NumberOfCurrentPlayers;
    
    private void OnEnable () {
        if (SteamManager.Initialized) {
            m_GameOverlayActivated = Callback<GameOverlayActivated_t>.Create(OnGameOverlayActivated);
            m_NumberOfCurrentPlayers = CallResult<NumberOfCurrentPlayers_t>.Create(OnNumberOfCurrentPlayers);
        }
        m_StatsAndAchievements = FindObjectOfType<SteamStatsAndAchievements>();
        m_StatsAndAchievements.OnGameStateChange(EClientGameState.k_EClientGameActive);
    }

    void OnGameOverlayActivated( GameOverlayActivated_t pCallback ) {
        if (pCallback.m_bActive != 0) {
            MyDebug.Log("Steam Overlay has been activated");
        } else {
            MyDebug.Log("Steam Overlay has been closed");
        }
    }
    void OnNumberOfCurrentPlayers(NumberOfCurrentPlayers_t pCallback, bool bIOFailure ) {
        if ( pCallback.m_bSuccess != 1 || bIOFailure) {
            Debug.Log( "There was an error retrieving the NumberOfCurrentPlayers." );
        } else {
            Debug.Log( "The number of players playing your game: " + pCallback.m_cPlayers );
        }
    }
    bool firstRunDone;
    public void setFirstRunDone(bool status) {
        firstRunDone = status;
    }
    public bool isFirstRunDone() {
        return firstRunDone;
    }
    public string getPlayerName () {
        string steamName = "?";
        
        if (SteamManager.Initialized) {
            steamName = SteamFriends.GetPersonaName();
            PlayerPrefs.SetString("PlayerName", steamName);
            PlayerPrefs.SetInt("Registered", 1);
        }
         else
        {
            steamName = "NULL";
        }
        return steamName;
    }

    public void CachePlayer(GameObject pelaaja) {
        player = pelaaja;
        playerTransform = player.transform;
        TrackingStart();
    }

    int sshotindex = 0;
    public void Pause () {

        if (gameOver && !isPaused) {
            return;
        }

        if(Tutoriaali.Instance != null && Tutoriaali.Instance.getPauseStatus()) {
            return;
        }

        if(!isPaused) {
            prevPhase = currentPhase;
            currentPhase = GamePhase.Paused;
        } else {
            currentPhase = prevPhase;
        }
        isPaused = !isPaused;
        Time.timeScale = (Time.timeScale==0 ? currentTimeScale : 0);
        Debug.Log("GameManager: PAUSED, "+isPaused+" timeScale:"+Time.timeScale); 
    }

    //Ensures that one will only one instance of the Gamemanager, this is the singleton pattern.
    public void Awake () {
        if (Instance == null) {
            Instance = this;
        } else if (Instance != this) {
            Destroy(gameObject);
        }
        if(!PlayerPrefs.HasKey("Resolution")) {
            Screen.SetResolution(1280,720,true,30);
        }
        DontDestroyOnLoad (gameObject);
    }

    // Use this for initialization
    public void Start () {
        Debug.Log("GameManager: Start, "+MySceneLoader.loadedLevelName());
        Maps();

        int FPS = 60;
        if(PlayerPrefs.HasKey("FPS")) {
            FPS = PlayerPrefs.GetInt("FPS");
        }
        PlayerPrefs.SetInt("FPS",FPS);
        Application.targetFrameRate = FPS;

        survivorDone = false;
        CPM = 0;

        currentPhase = GamePhase.Null;
        Load();
        MapsUpdate();
        tutorialDone = getCompleteStatus("tutorial");
    }

    private void ScreenShot() {
        sshotindex++;
        string name = "Shotti_"+sshotindex+"_"+Time.time+".png";
        Application.CaptureScreenshot (name,1);
    }

    float currentTimeScale = 1, regularTimeScale = 1, bulletTimeScale = 0.17f;

    // Update is called once per frame
    public void Update () {
        if(!loadingDone) {
            return;
        }

        if(!isPaused) {
            if(bulletTime) {
                currentTimeScale = bulletTimeScale;
                if(Time.time < bulletTimeEnd) {
                    int delay = (int)Mathf.Ceil((bulletTimeEnd-Time.time)/bulletTimeScale);
                } else {
                    bulletTime = false;
                }
            } else {
                currentTimeScale = regularTimeScale;
            }
            Time.timeScale = currentTimeScale;
        }

        if(!gameOver && !playerOnSafezone && cops) {
            chaseTime = Time.time - chaseStartTime;
            if (chaseTime > bestTime) {
                bestTime = chaseTime;
                timeRecord = true;
            }
        }

        if(cops && !survivorDone && chaseTime>=60) {
            survivorDone = true;
            ChallengeManager.Instance.Survivor();
        }

        if(Time.time > timerUntil) {
            TimerDone();
        }
        if (gameOver) {
            if (Time.time > gameOverAt + restartDelay) {
                RestartEnabled();
            }
        }      
    }

    void TimerDone() {
        if(!timerWorking) {
            return;
        }
        timerWorking = false;
    }

    public void RestartEnabled() {
        if (restart == true) {
            return;
        }
        restart = true;
        if (win) { currentPhase = GamePhase.Win;}
        else { currentPhase = GamePhase.Lose;}
    }

    void CalculateResults() {
        if(moneyMultiplier<1) { moneyMultiplier=1; }
        if(!isTutorial()) {
            stashMoney += getTotalReward();
        }
        Save();
    }

    public bool isTutorial() {
        return tutorial;
    }

    public bool isTestLevel() {
        return testLevel;
    }

    public void ViewResults() {
        if (win) {
            currentPhase = GamePhase.WinResult;
            if (!isTutorial()) {
                if (gameOverTime < 10) { ChallengeManager.Instance.QuickRun(); }
                if (moneyBagsCollected >= 10) { ChallengeManager.Instance.BigMoney(); }
                if (bulletsShot == 0) { ChallengeManager.Instance.NoBulletsShot(); }
                if (currentHitpoints == maxHitpoints) { ChallengeManager.Instance.Untouchable(); }
                if (!compassActivated) { ChallengeManager.Instance.Pathfinder(); }
                if (moneyBagsCollected >= moneyBagLocations) { ChallengeManager.Instance.Homerun(); }
                if (moneyBagsCollected == 0) { ChallengeManager.Instance.SmallTimeCrook(); }
                if (timeRecord) { ChallengeManager.Instance.TimeRecord(); }
            }
        }
        else
        {
            if (timeRecord) { ChallengeManager.Instance.TimeRecord(); }
            currentPhase = GamePhase.LoseResult;
        }
    }
    public void PlayerPreferences() {
        NaviManager.Instance.CameraAngle(0);
        if (!PlayerPrefs.HasKey("maxCameraDistance")) {
            PlayerPrefs.SetFloat("maxCameraDistance",56);
        }
        if (PlayerPrefs.HasKey("ControlType")) {
            int input = PlayerPrefs.GetInt("ControlType");
            currentControl = (ControlType)input;
        }
        playerCarPopulated = false;

        if(!PlayerPrefs.HasKey("Quality")) {
            PlayerPrefs.SetInt("Quality",1);
        }
        int Quality = PlayerPrefs.GetInt("Quality");
        QualitySettings.SetQualityLevel(Quality,true);
    }
    public void LoadingDone(bool done) {
        if(loadingDone == done) { 
            return; 
        }
        loadingDone = done;
        if(loadingDone) {
            setFirstRunDone(false);
        }
    }
    public void GameStart () {
        if(!loadingDone) {
            return;
        }
        m_StatsAndAchievements.OnGameStateChange(EClientGameState.k_EClientGameActive);

        MyDebug.Log("Game STARTED.");
        if(SoundManager.Instance != null) {
            SoundManager.Instance.PitchAll(1);
        }
        if(damageImage && damageImage.color != Color.clear) {
            damageImage.color = Color.clear;
        }

        if(MySceneLoader.loadedLevelName() == "testdrive") { 
            testLevel = true; 
        } else {
            testLevel = false;
        }

        if(MySceneLoader.loadedLevelName() == "tutorial") {
            tutorial = true;
        } else {
            tutorial = false;
        }

        maxHitpoints = 2+UpgradeManager.Instance.getCVArmor();
        PlayerPreferences();
        timeRecord = false;
        bulletsShot = 0;
        SetPlayerSpeed(1);
        catchMeter = 0;
        catchMeterMax = 5;
        isPaused = false;
        chaseTime = 0;
        NPCFireRate = 1;
        helicoperFireRate = 0.04f;
        destruction = 0;
        SetMoneyGoal(1);
        moneyBagsCollected = 0;
        secretsFound = 0;
        compassActivated = false;
        MoneyBagCount(FindObjectsOfType<MoneyBag>().Length);
        minMoneyCollected = false;
        currentObstacles = 0;
        maxObstacles = 0;
        SoundManager.Instance.IntroPhase();
        nextWaveTime = waveTimeStep; 
        currentMoney = 0;
        restart = false;
        gameOverTime = 0;
        chaseStartTime = 0;
        SoundManager.Instance.Start();
        maxEnemies = 3;       
        win = false;
        currentWave = 1;
        raiders = false;
        cops = false;
        helicopters = false;
        playerOnSafezone =false;
        moneyMultiplier = 0;
        catchMeter = 0;
        catchMeterMax = 5f;
        gameStarted = true;
        gameRunning = true;
        gameOver = false;
        Debug.Log("Game running.");
        currentPhase = GamePhase.Freeride;
        SetupSecret();
    }

    public void SetMoneyGoal(int minMoney) {
        moneyGoal = minMoney;
    }
    public void MoneyUp() {
        Debug.Log("Money! play soundFX now");
        moneyBagsCollected++;
        moneyMultiplier = moneyBagsCollected;
        if (moneyUpSFX) { SoundManager.Instance.PlaySingle(moneyUpSFX); };
    }

    public void WaveUp (int difficulty) {
        nextWaveTime = Mathf.Floor(chaseTime+waveTimeStep);

        if (waveUpSFX) { SoundManager.Instance.PlaySingle(waveUpSFX);};

        if(currentWave < difficulty) currentWave = difficulty;

        MyDebug.Log("CURRENT WAVE: " + currentWave);
        if (isTutorial()) {
            maxEnemies = 4;
        } else {
            maxEnemies = 12;
        }
        maxObstacles = 8;
        NPCFireRate = minNPCFireRate;
        if (!cops)   { AlertCops(); }
        if (!helicopters)   { AlertHelicopters(); }
    }

    public void WaveUp () {
        nextWaveTime = Mathf.Floor(chaseTime+waveTimeStep);

        if (waveUpSFX) { SoundManager.Instance.PlaySingle(waveUpSFX);};

        currentWave++;
        if (!isTutorial()) {
            maxEnemies++;
        }
        maxObstacles++;
        MyDebug.Log("CURRENT WAVE: " + currentWave + ", MAX ENEMIES: "+maxEnemies + ", MAX OBSTACLES: "+maxObstacles);
        if(!cops) {
            AlertCops();
        }
        if(currentWave > 6) {
            AlertHelicopters();
            NPCFireRate -= 0.05f;
            if (NPCFireRate < minNPCFireRate) NPCFireRate=minNPCFireRate;
        }
    }

    public void SetDifficulty () {
        if (currentWave == 1) {
            return;
        }
        if (currentWave == 2) {
            return;
        }
        if (currentWave < 6) {
            return;
        }
    }
    public void SetDamageImage (Image kuva) {
        damageImage = kuva;
    }
    public void ColorDamage () {
        if(damageImage) damageImage.color = flashColour;
        playerHurt = true;
        playerLastHurt = Time.time+playerHurtColorDelay;
    }
    public void ClearDamage () {
        if(damageImage && damageImage.color != Color.clear) {
            damageImage.color = Color.Lerp (damageImage.color, Color.clear, flashSpeed * Time.deltaTime);
        }
    }
    public void BlinkDamage() {
        if(damageImage) damageImage.color = Color.Lerp (flashBlueColour, Color.clear, Mathf.PingPong(Time.time,1/(2+catchMeter)));
    }

    float playerHurtColorDelay = 0.4f;
    bool playerHurt;
    float playerLastHurt;
    int prevMoney;
    int prevStashMoney;
    public string getAlaviite () {
        string teksti = "BEST TIME: " + formattedTime(bestTime) +
            '\n' + "BANK: <color=#4BA32DFF>$ " + stashMoney + "</color>";
        return teksti;
    }
    public string getResultTitles() {
        string teksti = "CHASE TIME:\nROBBERIES:\nMONEY EARNED:\nJOB MULTIPLIER:\nSECRETS:\nRATIO:\nPENALTY:" + '\n' + '\n' + "TOTAL REWARD:";
        return teksti;
    }
    public string getResultContent () {
        string teksti = "" +formattedTime()+ '\n' + strRobberies() + '\n' + strMoney()+
            '\n' + "<color=#4BA32DFF>X" + moneyMultiplier +"</color>"+ '\n' + secretsFound + '\n' + "$" + getRatio() + "/sec" + '\n' + getTotalLossString() + '\n'
            + '\n' + "<color=#4BA32DFF> + $" + getTotalReward() +"</color>";

        return teksti;
    }

    public void SecretFound() {
        secretsFound += 1;
        ChallengeManager.Instance.Secret();
    }
    public string getTotalLossString() {
        string rTeksti = "-";
        if (getTotalLoss() <0) {
            rTeksti = "<color=#FF0000>-$"+Mathf.Abs(getTotalLoss())+"</color>";
        }
        return rTeksti;
    }
    public int getTotalLoss() {
        int total = (int)(Mathf.Round(currentMoney * moneyMultiplier));
        float percentLoss = 0.5f;
        float loss = percentLoss * total;
        total = (int)Mathf.Round(loss);
        int rVal = (win) ? 0 : -(total);
        return rVal;
    }
    public string strMoney() {
        string rStr = "" + '$';
        string vika = "<color=#FFFFFFFF>";
        string pianko = "</color>";

        if (!gameOver && prevMoney<currentMoney ) {
            vika = "<color=#4BA32DFF>";
            prevMoney = prevMoney + (int)Mathf.Ceil((currentMoney-prevMoney) / 6f);
        } else {
            prevMoney = currentMoney;
        }
        rStr += prevMoney;
        return (vika + rStr + pianko);
    }
    public int getRatio() {
        if(chaseTime > 0) {
            float tT = currentMoney*moneyMultiplier;
            float tL = getTotalLoss();
            float tC = chaseTime;
            CPM = (int)System.Math.Round( (((tT+tL)/tC)), 2);
        } else {
            CPM = 0;
        }

        CPM = Mathf.Clamp(CPM, 0 ,999999);
        return ((int)CPM);
    }
    public int getTotalReward() {
        int total = (int)(Mathf.Round(currentMoney * moneyMultiplier));
        total -= Mathf.Abs(getTotalLoss());
        if (total < 0) { total = 0; }
        return total;
    }

    public void AddDestruction() {
        destruction++;
        if (destruction >= 25) {
            ChallengeManager.Instance.Wrecker();
        }
    }

    public void PlayerShots() {
        bulletsShot++;
    }

    public void AlertRaiders() {
        if (raiders == true || gameOver == true) {
            return;
        }
        Debug.Log("raiders alerted.");
        raiders = true;
    }

    float chaseStartTime; //startTime.
    public void AlertCops() {
        if(debugNoCops) {
            return;
        }
        if (cops == true || gameOver == true) {
            return;
        }
        currentPhase = GamePhase.Chase;
        Debug.Log("cops alerted.");
        chaseStartTime = Time.time;
        cops = true;
        SoundManager.Instance.ChasePhase();
    }

    public void AlertHelicopters () { 
        if (helicopters == true) {
            return;
        }
        Debug.Log("helicopters alerted.");
        helicopters = true;
    }

    public void Abort() {
        if (damageImage && damageImage.color != Color.clear) {
            damageImage.color = Color.clear;
        }
        if(Tutoriaali.Instance != null) {
            Tutoriaali.Instance.EndPhase();
        }
        SoundManager.Instance.StopMusic();
        currentPhase = GamePhase.GameOver;
        gameRunning = false;
        gameOverTime = 0;
        gameOver = true;
        Debug.Log(MySceneLoader.loadedLevelName() + " progress aborted ");
    }

    public void GameOver()
    {
        setFirstRunDone(true);
        if (SoundManager.Instance != null) {
            SoundManager.Instance.PitchAll(0.8f);
        }
        BulletTime(3);
        if (SoundManager.Instance != null) {
            SoundManager.Instance.GameOver();
        }
        if (damageImage && damageImage.color != Color.clear) {
            damageImage.color = Color.clear;
        }
        if(Tutoriaali.Instance != null) {
            if(AllBagsCollected()) {
                TutorialDone();
            } else {
                MyDebug.Log("Tutorial NOT finished succesfully.");
            }
            Tutoriaali.Instance.EndPhase();
        }
        SoundManager.Instance.StopMusic();
        currentPhase = GamePhase.GameOver;
        Debug.Log("Game Over");
        gameRunning = false;
        gameOverAt = Time.time;
        if (cops) {
            gameOverTime = Time.time - chaseStartTime;
        }
  
        gameOver = true;
        CalculateResults();
        MyDebug.Log(MySceneLoader.loadedLevelName() + " gameOverTime "+gameOverTime+" chaseTime:"+chaseTime);

        if(maps.ContainsKey(MySceneLoader.loadedLevelName())) {
            maps[MySceneLoader.loadedLevelName()].RoundEnds(chaseTime,moneyBagsCollected,win,getTotalReward(),getRatio(),secretsFound);
            Save();
        }
        if(getCompleteStatus("peaks")) {
            homerunDone = true;
        }
        m_StatsAndAchievements.OnGameStateChange(EClientGameState.k_EClientGameOver);
    }

    public void SpecialTaskDone(string mapname, int taskID) {
        if(maps.ContainsKey(mapname)) {
            maps[mapname].SpecialTaskDone(taskID);
            Save();
        }
    }

    public void SetPlayerSpeed(float newSpeed) {
        playerSpeed = newSpeed;
        Debug.Log("Player speed set to " + playerSpeed);
    }
    public void PlayerHealth (int health) {
        if(Time.time > playerLastHurt) {
                playerHurt = false;
        }
        if (health <= maxHitpoints) {
            currentHitpoints = health;
        }
    }
    public void MobileCtrl (bool paalla) {
        mobileCtrl = paalla;
    }

    public void CarCrash() {
        Debug.Log("Player car crashed");
        GameOver();
    }
    public void GotMoney (int money) {
        prevMoney = currentMoney;
        currentMoney += money;
        if(currentMoney >= moneyGoal) {
            minMoneyCollected = true;
        }
        if (currentMoney > maxMoney) {
            currentMoney = maxMoney;
        }
    }

    public void MoneyLoss(int loss) {
        currentMoney -= loss;
        if (currentMoney < 0) {
            currentMoney = 0;
        }
        if(currentMoney<moneyGoal) {
            minMoneyCollected = false;
        }
    }

    public void percentualMoneyLoss(float percent) {
        float moneys = currentMoney * percent;
        moneys = Mathf.Round(moneys);
        MoneyLoss((int)moneys);
    }

    public void SafeZone() {
        Debug.Log("player reach safezone");
        playerOnSafezone = true;
        SoundManager.Instance.StopMusic();
    }

    public void Home() {
        win = true;
        Debug.Log("player got home");
        currentWave=0;
        raiders = false;
        GameOver();
        cops = false;
    }

    // Amount of cop cars
    public void EnemyBirth() {
        currentEnemies++;
    }

    public bool maxEnemyCountReached() {
        return (currentEnemies >= maxEnemies);
    }

    public string strEnemy() {
        string str = "Cops: ";
        string vari = "#FF3300";
        if (maxEnemyCountReached()) {
            vari = "#00FF33";
        } else if (currentEnemies < 1) {
            vari = "#FF3300";
        } else {
            vari = "#CCCCCC";
        }
        return ("Cops: <color="+vari+">"+currentEnemies+"/"+maxEnemies+"</color>");
    }

    public void EnemyDeath() {
        currentEnemies--;
    }

    //Player data saving and loading
    public void Save () {
        MyDebug.Log("saving data..");
        BinaryFormatter bf = new BinaryFormatter ();
        FileStream file = File.Create (Application.persistentDataPath + "/playerInfo.dat");
        PlayerData data = new PlayerData ();
        data.stashMoney = stashMoney;
        data.bestTime = bestTime;
        data.maps = maps;
        bf.Serialize (file, data);
        file.Close ();
    }
    public void Load () {
        MyDebug.Log("loading data from " + Application.persistentDataPath);
        if (File.Exists (Application.persistentDataPath + "/playerInfo.dat")) {
            BinaryFormatter bf = new BinaryFormatter ();
            FileStream file = File.Open (Application.persistentDataPath + "/playerInfo.dat", FileMode.Open);
            PlayerData data;
            try {
                data = (PlayerData)bf.Deserialize (file);
            } finally {
                file.Close ();
            }
            stashMoney = data.stashMoney;
            prevStashMoney = stashMoney;
            bestTime = data.bestTime;
            maps = data.maps;
            Maps();
        }
    }

    public void Delete() {
        Debug.Log("DELETE ../playerInfo.dat");
        if(File.Exists(Application.persistentDataPath+"/playerInfo.dat")) {
            File.Delete(Application.persistentDataPath +"/playerInfo.dat");
        }
        stashMoney = 0;
        bestTime = 0;
        maps = null;
        Maps();
        MapsUpdate();
        tutorialDone = false;
        homerunDone = false;
    }

    public void CompassActivated() {
        compassActivated =  true;
    }

    public string formattedTime(float arvo) {
        string mTime = "";
        int roundTime = (int)(Mathf.Round(arvo * 100));
        string aikaStr = "";
        aikaStr = roundTime.ToString("F0");

        if(aikaStr.Length <= 1) {
            aikaStr = "0"+aikaStr;
        }

        string sek;
        string sek2 = aikaStr.Substring(0, aikaStr.Length-2);
        string m;
        int sekunnit = 0;

        if(int.TryParse(sek2, out sekunnit)) {
            sekunnit = int.Parse(sek2);
        }
        int minuutit = (int)Mathf.Floor(sekunnit/ 60);
        sekunnit = sekunnit % 60;
                
        sek2 = "" + sekunnit;
        if(sekunnit < 10) {
            sek2 = "0" + sekunnit;
        }
        sek = "" + minuutit;
        if(minuutit < 10) {
            sek = "0" + minuutit;
        }
        m = aikaStr.Substring(aikaStr.Length-2);
        mTime = sek + ":" + sek2 + "." + m;
        return mTime;
    }
    public string formattedTime () {
        string vika = "<color=#FFFFFFFF>";
        string pianko = "</color>";
        if (timeRecord) {
            vika = "<color=#4BA32DFF>";
        }
        string mTime = "";
        int roundTime = (int)(Mathf.Round(chaseTime*100));
        string aikaStr = "";
        aikaStr = roundTime.ToString("F0");

        if(aikaStr.Length <= 1) {
            aikaStr = "0"+aikaStr;
        }

        string sek;
        string sek2 = aikaStr.Substring(0, aikaStr.Length-2);
        string m;
        int sekunnit = 0;

        if(int.TryParse(sek2, out sekunnit)) {
            sekunnit = int.Parse(sek2);
        }
        int minuutit = (int)Mathf.Floor(sekunnit/ 60);
        sekunnit = sekunnit % 60;
                
        sek2 = "" + sekunnit;
        if(sekunnit < 10) {
            sek2 = "0" + sekunnit;
        }
        sek = "" + minuutit;
        if(minuutit < 10) {
            sek = "0" + minuutit;
        }
        m = aikaStr.Substring(aikaStr.Length-2);
        mTime =vika + sek + ":" + sek2 + "." + m+pianko;
        return mTime;
    }
    public void SpendMoney(int amount) {// Shop transaction
        SoundManager.Instance.RandomizeSfx(spendMoneySFX, spendMoneySFX);
        prevStashMoney = stashMoney;
        stashMoney -= amount;
        Save();
    }
    public void GainMoney(int amount) { // Challenge Complete transaction
        SoundManager.Instance.RandomizeSfx(gainMoneySFX,gainMoneySFX);
        prevStashMoney = stashMoney;
        stashMoney += amount;
        Save();
    }
    public string strBank() {
        string vika = "<color=#FFFFFFFF>";
        string pianko = "</color>";

        if(Mathf.Abs(prevStashMoney-stashMoney)>2) {
            if(prevStashMoney<stashMoney) {
                vika = "<color=#00FF00FF>";
                    prevStashMoney = (int)Mathf.Ceil(Mathf.Lerp(prevStashMoney, stashMoney, Time.deltaTime * 15f));
            }
            if(prevStashMoney>stashMoney) {
                vika = "<color=#FF0000FF>";
                prevStashMoney = (int)Mathf.Lerp(prevStashMoney, stashMoney, Time.deltaTime * 15f);
            }
        } else {
            vika = "<color=#FFFFFFFF>";
            prevStashMoney = stashMoney;
        }
        return (vika + "$" + prevStashMoney+pianko);
    }

    public int getStashMoney() {
        return stashMoney;
    }

    public int getBullets() {
        return bulletsShot;
    }

    // Setup to take only the meshes and components from vehicle prefabs
    public GameObject MeshOnlyFromVehiclePrefab (int index) {
        if(index >= vehicles.Length || index < 0) {
            index = 0;
        }
        GameObject fakeVeh = Instantiate(vehicles[index]);
        fakeVeh.SetActive(false);
        Transform shooter = fakeVeh.transform.Find("shooter");
        if (shooter != null) Destroy(shooter.gameObject);
        Transform gunRoot = fakeVeh.transform.Find("gunRoot");
        if (gunRoot != null) Destroy(gunRoot.gameObject);

        
        Component[] components = fakeVeh.GetComponentsInChildren<Component> ();
        foreach (Component component in components) {
            System.Type type = component.GetType ();
            if (type != typeof(Transform) && type != typeof(MeshFilter) && type != typeof(MeshRenderer)) {
                Destroy (component);
            }
        }

        return fakeVeh;
    }
    

    GameObject[] playerSpawnspots;
    public GameObject[] vehicles, vehicleMeshes;
    public Texture2D[] vehiclePaints, copPaints, humanPaints, humanRobberPaints;

    public void RegisterSpawnspots (GameObject[] spotit) {
        playerSpawnspots = spotit;
    }

    public List<GameObject> vehicleList = new List<GameObject>();
    public int[] chosenVehicles = new int[4];

    public int getVehicleCount() {
        MyDebug.Log("getVehicleCount:"+vehicles.Length);
        return vehicles.Length;
    }

    public int getPurchaseCount() {
        return UpgradeManager.Instance.getPurchaseCount();
    }
    
    public int getVehicle(int playerNumber) { // p1 = 0 , playre2 = 1
        int choice = 0;
        if (playerNumber < chosenVehicles.Length) {
            chosenVehicles[playerNumber] = UpgradeManager.Instance.getMyCarID();
            choice = chosenVehicles[playerNumber];
        }
        MyDebug.Log("P"+playerNumber+" vehicle is: " + choice);
        return choice;
    }

    int moneyOnBoard, crewOnBoard;

    public int getCrewCount() {
        return crewOnBoard;
    }
    public GameObject heistGoal;
    public bool timerWorking;
    float timerUntil, currentTime;

    string currentTarget = string.Empty;
    string[] shoutSuffix = new string[] { ", FAST", ", DAMNIT", ", GO GO GO", string.Empty, ", OR WE ALL DIE", ", PLS", " OR WHATEVER", ", NO TIME TO WASTE" };
    string[] shoutPrefix = new string[] { "THE", "THE EFFIN", "THE", "THE FREAKIN" };
    string[] thanksSuffix = new string[] { "THANKS, THAT WAS FAST!", "KEEP UP THE GOOD WORK!", "HERE, TAKE THIS MONEY.", "REMEMBER, YOU NEVER SAW US.", "BYE!", "THANKS, YOU'RE LEGEND!", "THANKS.", "AWESOME!", "SEE YA!", "THIS IS OUR STOP, THANKS.", "NICE DRIVING, KID." };

    /* +++++++++++ Getaway System ++++++++++++++ */
    public void GetawayStart(int moneyAmount, int crewAmount) {
        if (playerCarPopulated) {
            return;
        } else {
            playerCarPopulated = true;
        }
        TimerSet(1.9f);
        moneyOnBoard = moneyAmount;
        crewOnBoard = crewAmount;
        WaveUp();

        if(Tutoriaali.Instance != null) {
            Tutoriaali.Instance.NextPhase();
        }
       
        if (GameObject.Find("HeistGoal") == null) {                                        // Make global MAAL!  only one of these 
            heistGoal = Instantiate(heistGoalPrefab);
            heistGoal.name = "HeistGoal";
    
        } else { // if already there, just use it
            heistGoal = GameObject.Find("HeistGoal");
        }
        
        if (heistGoal != null && !AllBagsCollected()) {  // Move it randomly to map while targets remain
            
            GameObject newGoal = SelectRandomFromDistance(80f, 500f);
            if (newGoal == null) { // If not found, try in a wider radius
                newGoal = SelectRandomFromDistance(40f, 1500f);
            }
            if(newGoal != null) {
                newGoal.tag = "Untagged";
                heistGoal.transform.position = newGoal.transform.position;
                currentTarget = (newGoal.GetComponent<MyName>() != null) ? newGoal.GetComponent<MyName>().getMyName() : string.Empty;
                if(newGoal.GetComponent<MyName>() != null && !isTutorial()) {
                    MyDebug.Log("Palautuspisteen osoite: "+currentTarget);
                    ChallengeManager.Instance.Shout("GET US TO\n" + shoutPrefix[UnityEngine.Random.Range(0,shoutPrefix.Length)] + " <color=#FFCC00FF>" + currentTarget.ToUpper() + "</color>"+shoutSuffix[UnityEngine.Random.Range(0,shoutSuffix.Length)]+"!");
                    SoundManager.Instance.GetawaySpeech(0);
                }
            } else {
                MyDebug.Log("ERROR: palautuspistetta ei loydy");
            }
        } else {
            ChallengeManager.Instance.Shout("<color=#FF3300>WE ARE DONE HERE!\nESCAPE OUT OF THE CITY!</color>");
            SoundManager.Instance.GetawaySpeech(0);
        }
        MyDebug.Log("GETAWAY PHASE started, cash pending: "+moneyOnBoard + ", destination set to: "+heistGoal.transform.position);
    }

    private GameObject SelectRandomFromDistance(float minDist,float maxDist) {
        List<GameObject> viables = new List<GameObject>();
        if (GameObject.FindGameObjectsWithTag("Finish") != null) {
            GameObject[] candidates = GameObject.FindGameObjectsWithTag("Finish");

            for (int i = 0; i < candidates.Length; i++) {
                float dist = (candidates[i].transform.position - player.transform.position).magnitude;
                if (dist >= minDist && dist <= maxDist) {
                    viables.Add(candidates[i]);
                }
            }
        } else {
            Debug.Log("NO MORE UNUSED GOALS LEFT");
        }
        Debug.Log("GETAWAY PHASE: mahdollisia maaleja etäisyydellä " + minDist + "m - " + maxDist + "m loytyi " + viables.Count + "kpl. Maali asetettu.");
        if (viables.Count > 0) {
            GameObject chosenOne = viables[UnityEngine.Random.Range(0, viables.Count)];
            Debug.Log("Maali asetettu kohteeseen: " + chosenOne.name);
            return chosenOne;
        } else {
            Debug.Log("Maalia ei voitu asettaa.");
            return null;
        }
    }

    public void GetawayEnd(bool success) {
        if (!playerCarPopulated) { return; } else {
            if (success) {
                BulletTime(1f);
                currentTarget = string.Empty;
                KillSurroundings(playerTransform.position,40f,"Enemy");
                if(Tutoriaali.Instance != null) {
                    Tutoriaali.Instance.NextPhase();
                }
                Debug.Log("Heist done, cash gained: " + moneyOnBoard);
                playerCarPopulated = false;
                player.SendMessage("PickedMoney", moneyOnBoard, SendMessageOptions.DontRequireReceiver);
                MoneyUp();
                if (!isTutorial()) {
                    if (!AllBagsCollected()) {
                        ChallengeManager.Instance.Shout(thanksSuffix[UnityEngine.Random.Range(0, thanksSuffix.Length)]);
                        SoundManager.Instance.GetawaySpeech(2);
                    } else {
                        ChallengeManager.Instance.Shout("<color=#FF3300>WE ARE DONE HERE!\nESCAPE OUT OF THE CITY!</color>");
                        SoundManager.Instance.GetawaySpeech(0);
                    }
                }
                
                string postStr = "x" + moneyMultiplier;
                GameObject gg = GUIPooler.current.GetLarge();
                gg.transform.position = player.transform.position + Vector3.up;
                gg.SetActive(true);
                gg.SendMessage("Show", postStr);
                
            } else {
                Debug.Log("Heist failed. Lost all the money and the crew.");
            }
            TimerSet(2f);
    
            moneyOnBoard = 0;
            crewOnBoard = 0;
        }
    }

    public void ChangeControlType() {
        int currentCtrl = 0;
        if(currentControl == ControlType.Gamepad) {
            currentControl = ControlType.Keyboard;
        } else if(currentControl == ControlType.Touch) {
            currentControl = ControlType.Keyboard;
        } else {
            currentControl = ControlType.Gamepad;
        }
        currentCtrl = (int)currentControl;
        PlayerPrefs.SetInt("ControlType",currentCtrl);
    }

    public void TimerSet(float duration) {
        Debug.Log("Timer set: " + duration + "sec");
        timerUntil = Time.time + duration;
        timerWorking = true;
    }

    public bool TimerWorking () {
        return timerWorking;
    }

    public void Lukitse(bool lukossa) {
        lukko = lukossa;
    }

    public Vector3 [] trackPositions = new Vector3[5];
    int playerPosHistory = 12;
    List<Transform> enemySpawnpoints = new List<Transform>();
    public void TrackingStart() {
        trackPositions = new Vector3[playerPosHistory];
        for (int i = 0; i < trackPositions.Length; i++) {
            trackPositions[i] = playerTransform.position + (UnityEngine.Random.value* 40f - 20f) * Vector3.right
                + (UnityEngine.Random.value * 40f - 20f) * Vector3.forward;
        }

    }

    public void RegisterEnemySpawnpoints(List<Transform> myList) {
        enemySpawnpoints = myList;
    }

    public float closestEnemySpawnpointDist(Transform mittauspiste) {
        float dist = 999;
        float tempDist = 999;
        for (int i = 0; i < enemySpawnpoints.Count; i++) {
            if (enemySpawnpoints[i] != mittauspiste) {
                tempDist = (enemySpawnpoints[i].position - mittauspiste.position).magnitude;
                if (tempDist < dist) {
                    dist = tempDist;
                }
            }
        }
        return dist;
    }

    //returns true if any of the previous positions is closer than radius to the new one.
    public bool tooClose(Vector3 positio, Vector3[] muutPositiot, int radius) {
        bool anyClose = false;
        for (int i = 0; i < muutPositiot.Length; i++) {
            float distX = (muutPositiot[i] - positio).magnitude;
            if (distX < radius) {
                anyClose = true;
            }
        }
        return anyClose;
    }

    public void TrackPlayer(Vector3 currentPos) {
        int tolerance = 15;
        if (tooClose(currentPos, trackPositions, tolerance)) {
            return;
        }
        trackPositions[trackIndex] = currentPos;
        trackIndex++;
        if (trackIndex >= trackPositions.Length) { trackIndex = 0;}
    }

    int trackIndex;
    int trackReturnIndex;


    public Vector3 getPlayerRecentPos() {
        int oldIndex = trackReturnIndex;
        trackReturnIndex++;
        if (trackReturnIndex >= trackPositions.Length) { trackReturnIndex = 0;}
        return trackPositions[oldIndex];
    }


    public GameObject[] playerBullets;
    public GameObject[] enemyBullets;
    public GameObject[] helicopterBullets;
    int currentPlayerBullet;
    int currentEnemyBullet;
    int currentHelicopterBullet;
    float cameraAngle = -2f;
    float cameraDist = 56f;
    public void setCameraDist(float setDist) {
        cameraDist = setDist;
    }
    public float getCameraDist() {
        cameraDist = Mathf.Clamp(cameraDist, 40,90);
        return cameraDist;
    }

    public void setCameraAngle(float setAngle) {
        cameraAngle = setAngle;
        Debug.Log("Camera angle set to " + cameraAngle);
    }

    public float getCameraAngle() {
        return cameraAngle;
    }

    public string ToTitleCase(string stringToConvert) {
        string firstLetter = stringToConvert.Length > 0 ? stringToConvert[0].ToString() : string.Empty;
        return stringToConvert.Length > 0
            ? firstLetter.ToUpper() + stringToConvert.Substring(1)
            : stringToConvert;
    }

    public GameObject getPlayerBullet() {
        return playerBullets[currentPlayerBullet];
    }

    public GameObject getEnemyBullet() {
        return enemyBullets[currentEnemyBullet];
    }
    public GameObject getHelicopterBullet() {
        return helicopterBullets[currentHelicopterBullet];
    }

    public GameObject getExplosion(int size) {
        if(size < 0 || size >= explosion.Length) {
            size = 0;
        }
        return explosion[size];
    }
    public GameObject getDust(int size) {
        if(size < 0 || size >= dust.Length) {
            size = 0;
        }
        return dust[size];
    }

    public GameObject getWoodDebris(int size) {
        if(size < 0 || size >= woodDebris.Length) {
            size = 0;
        }
        return woodDebris[size];
    }
    public GameObject getConcreteDebris(int size) {
        if(size < 0 || size >= concreteDebris.Length) {
            size = 0;
        }
        return concreteDebris[size];
    }

    public GameObject getGlassDebris(int size) {
        if (size < 0 || size >= glassDebris.Length) {
            size = 0;
        }
        return glassDebris[size];
    }

    public GameObject getVehicleParts(int size) {
        if (size < 0 || size >= vehicleParts.Length) {
            size = 0;
        }
        return vehicleParts[size];
    }      

    public string strHP () {
        string strStr = string.Empty;
        string vika = "<color=#FFFFFFFF>";
        string pianko = "</color>";

        strStr += myAscii("X", currentHitpoints);
        if (playerHurt) {
            vika = "<color=#FF6600FF>";
        }
        else if (currentHitpoints < 3) {
            vika = "<color=#FF0000FF>";
        }

        return (vika+strStr+pianko);
    }

    public string strTurbo () {
        float bm = (boostMeter / boostMeterMax);
        float dn = 6;
        int intBm = (int)Mathf.Round(dn * bm);
        string cStr = string.Empty;
        string vika = "<color=#FFFFFFFF>";
        string pianko = "</color>";

        cStr += myAscii("X", intBm);
        if (bm < 0.2f) {
            vika = "<color=#FF0000FF>";
        }
        else if (bm < 0.6f) {
            vika = "<color=#FF6600FF>";
        }

        return (vika + cStr + pianko);
    }

    int asciiCode = 9646;
    string myAscii(string merkki, int maara)
    {
        string jono = string.Empty;
        for (int i = 0; i < maara; i++)
        {
            jono += convertIt(asciiCode);
        }          
        return jono;
    }

    string convertIt (int a)
    {
        string jono = string.Empty;
        jono += System.Convert.ToChar(a);
        return jono;
    }

    void KillSurroundings (Vector3 pos,float radius,string tagi) {
        Collider[] hitColliders = Physics.OverlapSphere (pos, radius);
        for (int i = 0; i < hitColliders.Length; i++) {
            if (hitColliders[i].transform.root.gameObject.tag == tagi) {

                hitColliders[i].transform.root.gameObject.SendMessage("Kill", SendMessageOptions.DontRequireReceiver);
                
            }
        }
    }

    public string getTaskList(string levelname) {
        string taskList = "TO DO" + '\n';
        if(levelname == "tutorial") {
            taskList += "["+Ruksi(isTutorialBasicsDone())+"] Learn the basics" + '\n';
            taskList += "["+Ruksi(getCompleteStatus("tutorial"))+"] Finish the tutorial" + '\n';
        }
        if(levelname == "testdrive") {
            taskList += "[" + Ruksi(isTimeRecordHigherThan("testdrive",60)) + "] Survive for 60 seconds" + '\n';
            taskList += "[" + Ruksi(getCompleteStatus("testdrive")) + "] Rob all the targets" + '\n';
            taskList += "[" + Ruksi(getCompleteStatus("testdrive")) + "] Escape the area" + '\n';
            taskList += "[" + Ruksi(getSecretStatus("testdrive")) + "] Find the secret passenger" + '\n';
        }
        if(levelname == "peaks") {
            taskList += "[" + Ruksi(isRobberyRecordHigherThan("peaks",1)) + "] First robbery" + '\n';
            taskList += "[" + Ruksi(isRobberyRecordHigherThan("peaks",5)) + "] 5 jobs in one run" + '\n';
            taskList += "[" + Ruksi(isRobberyTotalHigherThan("peaks",50)) + "] Accumulate 50 jobs" + '\n';
            taskList += "[" + Ruksi(isSpecialAchieved("peaks",1)) + "] Jump over the river" + '\n';
            taskList += "[" + Ruksi(isTimeRecordHigherThan("peaks",120)) + "] Survive for 120 seconds" + '\n';
            taskList += "[" + Ruksi(isMoneyRecordHigherThan("peaks",10000)) + "] Get $10 000 in one run" + '\n';
            taskList += "[" + Ruksi(isSpecialAchieved("peaks",0)) + "] ..Dont gather moss" + "\t" + '\n';
            taskList += "[" + Ruksi(getSecretStatus("peaks")) + "] Find the secret passenger" + '\n';
            taskList += "[" + Ruksi(getCompleteStatus("peaks")) + "] Rob all the targets" + '\n';
        }

        return taskList;
    }
    public string getTargetPlaceName() {
        string placeStr = string.Empty;
        if(currentTarget.Length > 1) {
            placeStr = "TARGET:"+'\n'+currentTarget.ToUpper();
        } else {
            placeStr = "TARGETS DONE: " + strRobberies();
        }
        placeStr += '\n' + strEnemy();
        return placeStr;
    }

    public int getCurrentMoneyBags() {
        return moneyBagsCollected;
    }
    public int getCurrentMoneyBagLocations() {
        return moneyBagLocations;
    }
    public void MoneyBagCount(int amount) {
        moneyBagLocations = amount;
        if(maps.ContainsKey(MySceneLoader.loadedLevelName())) {
            maps[MySceneLoader.loadedLevelName()].MoneyBagCount(amount);
        }
        
        Save();
    }
    public bool AllBagsCollected() {
        return (moneyBagsCollected >= moneyBagLocations);
    }

    public string strMultiplier() {
        string vika = "<color=#FF0079FF>";
        string pianko = "</color>";
        string postStr = "x"+moneyMultiplier;
        if(moneyMultiplier < 1) {
            vika = "<color=#999999FF>";
            postStr = "x1";
        }
        return vika + postStr + pianko;
    }

    public int nRobberies() {
        return moneyBagsCollected;
    }

    public string strRobberies() {
        string str = moneyBagsCollected + "/" + moneyBagLocations;
        return str;
    }

    [SerializeField]
    GameObject[] secretSpots;
    public GameObject liftari;

    public void SetupSecret () {
            
        GameObject[] possibilities = null;
        possibilities = GameObject.FindGameObjectsWithTag("Secret");

        if (possibilities != null && possibilities.Length > 0) {
            GameObject chosen = possibilities[UnityEngine.Random.Range(0, possibilities.Length)];
            if (liftari != null) {
                Instantiate(liftari, chosen.transform.position, Quaternion.identity);
            }
        }
    }

    public string Ruksi(bool peruste) {
        return (peruste==true) ? "X" : " ";
    }

    public bool isRobberyTotalHigherThan(string mapName, int myValue) {
        return (getRobberyTotal(mapName) >= myValue);
    }
    public bool isRobberyRecordHigherThan(string mapName,int myValue) {
        return (getRobberyRecord(mapName) >= myValue);
    }
    public bool isMoneyRecordHigherThan(string mapName,int myValue) {
        return (getMoneyRecord(mapName) >= myValue);
    }
    public bool isSpecialAchieved(string mapName,int myIndex) {
        bool achieved = false;
        if (maps.ContainsKey(mapName)) {
            achieved = maps[mapName].isTaskDone((myIndex));
        }

        return achieved;
    }
    public bool isTimeRecordHigherThan (string mapName, float myValue) {
        return (getTimeRecord(mapName) >= myValue);
    }
    public bool isTutorialBasicsDone () {
        return (getRobberyRecord("tutorial") > 0);
    }

    bool tutorialDone;
    public bool isTutorialDone() {
        return tutorialDone;
    }
    public void TutorialDone() {
        MyDebug.Log("Tutorial finished.");
        tutorialDone = true;
    }

    public string getGameOverTitle()
    {
        string rStr = "ESCAPED!";
        if (win)
        {
            rStr = "ESCAPED!";
            if(AllBagsCollected()) {
                rStr = "COMPLETED!";
            }                 
        }
        else
        {
            rStr = "BUSTED!";
        }
        return rStr;
    }

    public float getChaseTime()
    {
        return chaseTime;
    }

    // Vehicle paints here
    public int getTextureCount() {
        return vehiclePaints.Length;
    }

    public Texture2D getTexture(int valinta) {
        if (valinta >= getTextureCount()) {
            valinta = 0;
        }
        return vehiclePaints[valinta];
    }

    public Texture2D getRandomTexture() {
        return vehiclePaints[UnityEngine.Random.Range(0,vehiclePaints.Length)];
    }
    public Texture2D getRandomCopTexture() {
        return copPaints[UnityEngine.Random.Range(0,copPaints.Length)];
    }
    public Texture2D getRandomHumanRobberTexture() {
        return humanRobberPaints[UnityEngine.Random.Range(0,humanRobberPaints.Length)];
    }
    public Texture2D getRandomHumanTexture() {
        return humanPaints[UnityEngine.Random.Range(0,humanPaints.Length)];
    }

    public Dictionary<string,Map> maps;
    string[] mapNames = new string[]{"tutorial","testdrive","peaks"};
    string[] mapNicknames = new string[] {"Tutorial","Test drive","Martins Valley"};
    
    public string getMapNickname(string mapName) {
        string value = "MAP";
        if(maps.ContainsKey(mapName)) {
            value = maps[mapName].nickname;
        }
        return value;
    }

    public bool getSecretStatus(string mapName) {
        bool value = false;
        if(maps.ContainsKey(mapName)) {
            value = (maps[mapName].secretRecord > 0) ? true : false;
        }
        return value;
    }
    public void setCompleteStatus(string mapName,bool mapStatus) {
        if(SoundManager.Instance != null) {
            SoundManager.Instance.SlowMo();
        }
        if (maps.ContainsKey(mapName)) {
            maps[mapName].isCompleted = mapStatus;
        }
        if (mapName == "tutorial") {
            tutorialDone = true;
        }
    }

    bool homerunDone;

    public bool isHomerunDone () {
        return homerunDone;
    }

    public bool getCompleteStatus(string mapName) {
        bool value = false;
        if (maps.ContainsKey(mapName)) {
            value = maps[mapName].isCompleted;
        } 
        return value;
    }

    public string getNextMapName(string previous,bool next) {
        string nextMap = "tutorial";
        int index = 0;
        for(int i=0;i<mapNames.Length;i++) {
            if(mapNames[i]==previous) {
                index = i;
            }
        }
        if(next) {
            index++;
        } else {
            index--;
        }
        if(index >= mapNames.Length) {
            index = 0;
        } else if (index < 0) {
            index = mapNames.Length-1;
        }

        if(index >= 0 && index < mapNames.Length) {
            if(mapNames[index] != null) {
                nextMap = mapNames[index];
            }
        }

        return nextMap;
    }

    // highest money bag collection in one single playthrough
    public int getMoneyRecord(string mapName) {
        int value = 0;
        if(maps.ContainsKey(mapName)) {
            value = maps[mapName].moneyRecord;
        }
        return value;
    }
    // highest time survived
    public float getTimeRecord(string mapName) {
        float value = 0;
        if(maps.ContainsKey(mapName)) {
            value = maps[mapName].longestRun;
        }
        return value;
    }

    // How many jobs attempted/degraded in total

    public int getRobberyTotal(string mapName) {
        
        int value = 0;

        if (maps.ContainsKey(mapName)) {
            value = maps[mapName].totalRobberies;
        }
        return value;
    }

    // most jobs robbed in one playthrough
    public int getRobberyRecord(string mapName) {
        int value = 0;
        
        if (maps.ContainsKey(mapName)) {
            value = maps[mapName].robberyRecord;
        }
        return value;
    }

    public string getMapStats(string mapName) {
        string statsText = string.Empty;
        if (maps.ContainsKey(mapName)) {
            statsText = maps[mapName].Stats();
        }
        return statsText;
    }

    public void UpdateMileage(int meters) {
        if(maps.ContainsKey(MySceneLoader.loadedLevelName())) {
            maps[MySceneLoader.loadedLevelName()].Mileage(meters);
        }
        Save();
    }

    public int nTotalDistance() {
        int meters = 0;
        for(int i=0;i<mapNames.Length;i++) {
            if (maps.ContainsKey(mapNames[i])) {
                meters += maps[mapNames[i]].mileage;
            }
        }
        return meters;
    }

    void Maps() {
        if(maps == null) {
            maps = new Dictionary<string,Map>();
        }
        for (int i = 0; i < mapNames.Length; i++) 
        {
            Map newOne = new Map(i,mapNames[i]);
            if(!maps.ContainsKey(mapNames[i])) {
                maps.Add(mapNames[i],newOne);
            }
        }
    }

    void MapsUpdate() {
        for (int i = 0; i < mapNames.Length; i++) 
        {
            if (maps.ContainsKey(mapNames[i])) {
                maps[mapNames[i]].UpdateNickname(mapNicknames[i]);
            }
        }
    }

    public bool getChaseStatus() {
        return cops;
    }

    public float getRegularTimeScale() {
        return regularTimeScale;
    }
    public float getCurrentTimeScale() {
        return currentTimeScale;
        
    }

    bool bulletTime;
    float bulletTimeEnd;
    public void BulletTime(float duration) {
        if(SoundManager.Instance != null) {
            SoundManager.Instance.SlowMo();
        }
        duration *= bulletTimeScale;
        bulletTimeEnd = Time.time + duration;
        bulletTime = true;
        MyDebug.Log("DEBUG: BulletTime for "+ duration +" seconds. Time:" + Time.time + " EndTime:" + bulletTimeEnd +" activated:"+bulletTime);
    }
}
