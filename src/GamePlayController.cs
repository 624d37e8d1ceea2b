/*
 * Runs one timed match: Awake reads the chosen season, series, level, target count and time limit
 * from PlayerPrefs. The countdown in Update only runs once the gun selection event has set the
 * started flag. Running out of time or a call to PlayerDead starts the game-over sequence, and
 * LevelCompleted starts the mission-complete sequence instead. Both sequences animate the status
 * popup, stars and a typed message, write results to PlayerPrefs and then load the main menu. The
 * pause button and the replay or menu buttons go through Hud, pauseButtonsAction and
 * showLoadingBar.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
 
public class GamePlayController : MonoBehaviour {
	public int level;
	public int size;
	public AudioClip click;
	public GameObject pauseMenu;
	public UnityEngine.AI.NavMeshAgent agent;
	public int chiefs;
	public int rangers;
	public int commandors;
	public int soldiers;
	public float time;
	/// <summary>
	/// Awake sets this only if it is still null, so a second controller leaves it pointing at the
	/// first.
	/// </summary>
	public static GamePlayController Instance = null;
 	public AudioSource Musics;
 	public GameObject PopObj;
 	public GameObject ObjectivePanel;

 	bool isGameStarted = false;
 	public Text GameTimerTxt;
 	public int total_target = 0;

 	bool isLoading = false;
 	public GameObject LoadingObj;
 	public GameObject ControllerObj;
    public Text hitText, targetText, scoreTxt;
    public Image blacky;
	string action = "";
	
	
	/// <summary>
	/// The value is shown as given, so 3 gives "3 Enemies left".
	/// </summary>
	public void UpdatePressText(int value)
	{
		progressTxt.text = value + " Enemies left";
	}

	public void PlayerDead()
	{
		// A match that has already been won or lost keeps its ending.
		if (isOver) return;
		// Clearing the flag stops the countdown in Update, so the timer cannot start a second
		// OnGameOver.
		isGameStarted = false;
		StartCoroutine(OnGameOver());
	}

	/// <summary>
	/// Being static, one value is shared by every instance and by any script reading it; both
	/// ending sequences set it, and it blocks the countdown and PlayerDead.
	/// </summary>
	public static bool isOver = false;
	int targetKilled = 0;
	bool isTimeUp;
	public Text progressTxt, GrenateText;
	int targetKilledShotgun;
	public GameObject GrenateButton;
	public GameObject MissionStatusPopUp;
	public string[] MissionCompleteMsg;
    public string[] MissionFailedMsg;
	public GameObject[] StarsActive;
	
	
	public Text LevelStatusText,LevelStatusMsg;

	AudioSource LevelAudio;
	AudioSource LevelStatusTypeWrite;
	public AudioClip[] LevelStatusAudios;	
	public AudioClip LevelSound;
	public AudioClip typeWriteAudio;
	public GunSelectionScript ref_GunSelectionScript;
	public FPSPlayer ref_FPSPlayer;

    void Awake()
    {
        //Check if instance already exists

        if (Instance == null)

            //if not, set instance to this
            Instance = this;
        // These two extra sources let the level sound and the typewriter clicks play alongside
        // Musics; the typewriter source's isPlaying check keeps clicks from stacking.
        LevelAudio = gameObject.AddComponent<AudioSource>();
        LevelStatusTypeWrite = gameObject.AddComponent<AudioSource>();
        // The music setting is stored as the string "True"; any other value stops the music.
        if (PlayerPrefs.GetString("Musics").Equals("True"))
        {
            Musics.Play();
        }
        else
        {
            Musics.Stop();
        }


        if (ref_GunSelectionScript == null)
        {
            ref_GunSelectionScript = GameObject.FindObjectOfType<GunSelectionScript>();
        }
        blacky.CrossFadeAlpha(0, .01f, true);
        if (AdsManager.Instance)
            AdsManager.Instance.SetCanvas(CanvasObj);
        isPause = false;
        isOver = false;
        hitText.CrossFadeAlpha(0, 1, true);
        // The stored level is one-based and is turned into an index into MissionCompleteMsg and
        // MissionFailedMsg, e.g. a stored 3 becomes 2; the key joins GPSeason, GPSeries and
        // "_Level".
        level = PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level") - 1;
        // The target count is read from a key built as "GP" plus the GPTarget string.
        total_target = PlayerPrefs.GetInt("GP" + PlayerPrefs.GetString("GPTarget"));
        // Reset per match, since addBonus and addScoreBonus both write this key during play.
        PlayerPrefs.SetInt("LevelBonus", 0);
        // Hud sets timeScale to 0 when pausing, and replay or menu loads happen from that paused
        // state, so it is restored here.
        Time.timeScale = 1;
        time = PlayerPrefs.GetFloat("GPTime");
        print("timeeeeeeee:: " + time);
        // A missing or non-positive time falls back to the first level index and 90 seconds.
        if (time <= 0)
        {
            level = 0;
            time = 90;
        }
        UpdateGrenateText();
        if (ref_FPSPlayer == null)
        {
            ref_FPSPlayer = FindObjectOfType<FPSPlayer>();
        }
    }

    void OnEnable()
    {
        // Relies on ref_GunSelectionScript having been found in Awake, which runs before OnEnable;
        // OnDisable removes the same handler.
        ref_GunSelectionScript.GunSelectionClicked += GameStart;
    }
    void OnDisable()
    {
        ref_GunSelectionScript.GunSelectionClicked -= GameStart;
    }

    public void HideBanner()
    {
        if (AdsManager.Instance)
            AdsManager.Instance.HideBanner();
    }

    void GameStart()
    {
        isGameStarted = true;
    }
	
	
	public void UpdateGrenateText()
	{
		
	}
 	void Update(){
		// A paused match skips the countdown entirely, on top of Hud setting timeScale to 0.
		if(isPause)return;
		// isOver is static; Awake clears it when the match scene starts.
		if(isGameStarted && !isOver){
			time -= Time.deltaTime;
			// hours is derived from minutes, and only the minutes past the hour are shown.
			int minutes = Mathf.FloorToInt(time / 60f);
			int hours = Mathf.FloorToInt(minutes / 60f);
			int seconds = Mathf.FloorToInt(time - minutes * 60);
			// Placeholder 0 is padded to two digits, 1 to at least one and 2 to two; e.g. time
			// 125.7 gives hours 0, minutes 2, seconds 5 and "00:2:05".
			GameTimerTxt.text = string.Format("{00:00}:{01:0}:{02:00}",
			hours, minutes % 60, seconds);
			// The match ends once under one second is left; time is clamped to 0 and the flag
			// cleared so OnGameOver starts only once.
			if (time < 1) {
				time = 0f;
				isGameStarted = false;
				StartCoroutine(OnGameOver());
			}
		}
	}


	//PointSystem

	public void addBonus(int value){
		// Adds to the stored bonus, which Awake reset to 0.
		PlayerPrefs.SetInt("LevelBonus", PlayerPrefs.GetInt("LevelBonus") + value);
	}

	public void getHitPoint(string name){
		
		 hitText.text = name + " Shot";
		
		hitText.CrossFadeAlpha(1f, 0.2f, true);
		// The message fades in over 0.2 seconds and delayed fades it out two seconds after this
		// call.
		StartCoroutine(delayed());
	}
    int myScore = 0, myBonus = 0;
	IEnumerator delayed()
    {
        yield return new WaitForSeconds(2f);
        hitText.CrossFadeAlpha(0f, 0.2f, true);
	}

	public void getHitScore(int score){
		// Shows the given score directly, without touching the myScore total.
		scoreTxt.text = score.ToString();
	}

	//		 Score & Bonus
	public void addScoreBonus(int score, int bonus){
		// Running totals for the match; the score total also goes to PlayerGameScore.
		myScore += score;
		myBonus += bonus;
		scoreTxt.text = myScore + "";
		PlayerPrefs.SetInt("PlayerGameScore", myScore);
		// LevelBonus is overwritten with the running bonus here, whereas addBonus adds to it.
		PlayerPrefs.SetInt("LevelBonus", myBonus);
	}
	
	[Header("Canvas")]
	public GameObject CanvasObj;
	/// <summary>
	/// Failure ending: marks the status, flags a daily mission as not done, plays failure clip
	/// index 1, shows the popup, random stars and the failure message, then loads the main menu.
	/// </summary>
	public IEnumerator OnGameOver()
	{
		PlayerPrefs.SetString("GameStatus", "GameOver");
		isOver = true;
		GameConstants.showLevelStatsPopup = true;

        if (PlayerPrefs.GetString("GPSeries") == "Daily")
        {
            GameConstants.setDailyMission("NotDone");
        }

        Musics.Stop();
        Musics.volume = 1f;
        if (PlayerPrefs.GetString("Musics").Equals("True"))
            Musics.PlayOneShot(LevelStatusAudios[1]);
        LevelStatusText.gameObject.SetActive(false);
        LevelStatusMsg.gameObject.SetActive(false);
        yield return new WaitForSeconds(1);
        if (PlayerPrefs.GetString("Musics").Equals("True"))
            LevelAudio.PlayOneShot(LevelSound);
        MissionStatusPopUp.SetActive(true);
        LeanTween.move(MissionStatusPopUp.GetComponent<RectTransform>(), Vector3.zero, 0.5f).setEase(LeanTweenType.easeInOutBack);

        yield return new WaitForSeconds(1);
        if (PlayerPrefs.GetString("Musics").Equals("True"))
            LevelAudio.PlayOneShot(LevelSound);
        LevelStatusText.transform.localScale = Vector3.one * 2;
        LevelStatusText.gameObject.SetActive(true);
        LevelStatusText.text = "Game Over";
        LeanTween.scale(LevelStatusText.gameObject, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack);
        // The integer Range excludes its maximum, so with 4 star objects 0 to 2 stars are shown,
        // always starting from index 0.
        int randomStars = UnityEngine.Random.Range(0, StarsActive.Length - 1);
        int count = 0;
        while (randomStars > 0)
        {
            StarsActive[count].SetActive(true);
            LeanTween.move(StarsActive[count].GetComponent<RectTransform>(), Vector3.zero, 0.5f).setEase(LeanTweenType.easeInOutBack);
            if (PlayerPrefs.GetString("Musics").Equals("True"))
                LevelAudio.PlayOneShot(LevelSound);
            yield return new WaitForSeconds(0.5f);
            randomStars -= 1;
            count++;
        }
        LevelStatusMsg.gameObject.SetActive(true);

        // MissionFailedMsg must hold an entry for the current level index.
        string msgMissionFailed = MissionFailedMsg[level];

        // Types one character every 0.02 seconds, restarting the click only when it is not already
        // playing.
        foreach (char t in msgMissionFailed.ToCharArray())
        {
            LevelStatusMsg.text += t;
            if (!LevelStatusTypeWrite.isPlaying)
                if (PlayerPrefs.GetString("Musics").Equals("True"))
                    LevelStatusTypeWrite.PlayOneShot(typeWriteAudio);
            yield return new WaitForSeconds(0.02f);
        }
        yield return new WaitForSeconds(2.0f);
        // With "gameover", showLoadingBar adds the play time to Timer and loads MainMenu.
        showLoadingBar("gameover");
    }

    public void LevelCompleted()
    {
        // A missing or "NotSet" Level_Completed becomes "true"; if it is already "true",
        // Level2_Completed is set instead.
        if (!PlayerPrefs.HasKey("Level_Completed") || PlayerPrefs.GetString("Level_Completed").Equals("NotSet"))
            PlayerPrefs.SetString("Level_Completed", "true");
        else if (PlayerPrefs.GetString("Level_Completed").Equals("true"))
            PlayerPrefs.SetString("Level2_Completed", "true");
        // OnGameUp itself sets isOver, which stops PlayerDead and the countdown from starting a
        // failure ending afterwards.
        StartCoroutine(OnGameUp());
    }

    IEnumerator OnGameUp()
    {	
    	isOver = true;
		PlayerPrefs.SetString("GameStatus","GameUp");
		GameConstants.showLevelStatsPopup = true;
		isGameStarted = false;
		LevelStatusText.gameObject.SetActive(false);
		LevelStatusMsg.gameObject.SetActive(false);
    	Musics.Stop();
		Musics.volume = 1f;
        
        if(PlayerPrefs.GetString("Musics").Equals("True"))
            Musics.PlayOneShot(LevelStatusAudios[0]);
		yield return new WaitForSeconds(1);
        if (PlayerPrefs.GetString("Musics").Equals("True"))
            LevelAudio.PlayOneShot(LevelSound);
        MissionStatusPopUp.SetActive(true);
        LeanTween.move(MissionStatusPopUp.GetComponent<RectTransform>(), Vector3.zero, 0.5f).setEase(LeanTweenType.easeInOutBack);
        
		
        yield return new WaitForSeconds(1);
        if (PlayerPrefs.GetString("Musics").Equals("True"))
            LevelAudio.PlayOneShot(LevelSound);
        LevelStatusText.transform.localScale = Vector3.one * 2;
        LevelStatusText.gameObject.SetActive(true);
        LevelStatusText.text = "Mission Complete";
        LeanTween.scale(LevelStatusText.gameObject,Vector3.one,0.5f).setEase(LeanTweenType.easeOutBack);
        LevelStatusMsg.gameObject.SetActive(true);
        // Stars come from remaining hit points: above 100 gives 3, above 50 gives 2, e.g. 75 gives
        // 2, and 50 or less gives 1.
        float health = ref_FPSPlayer.hitPoints;
        int stars = 0;
		if(health > 100)
		{
			stars = 3; 
		}
		else if (health > 50)
		{
			stars = 2;
		}
		else
		{
			stars = 1;
		}
        int count = 0;
        while(stars > 0)
        {
            // StarsActive needs at least three entries for the three-star case.
            StarsActive[count].SetActive(true);
            LeanTween.move(StarsActive[count].GetComponent<RectTransform>(),Vector3.zero, 0.5f).setEase(LeanTweenType.easeInOutBack);
            if (PlayerPrefs.GetString("Musics").Equals("True"))
                LevelAudio.PlayOneShot(LevelSound);
            yield return new WaitForSeconds(0.5f);
            stars-=1;
            count++;
        }

        // MissionCompleteMsg must hold an entry for the current level index.
        string msg = MissionCompleteMsg[level];

        foreach (char t in msg.ToCharArray())
        {
            LevelStatusMsg.text += t;
            if (!LevelStatusTypeWrite.isPlaying)
                if (PlayerPrefs.GetString("Musics").Equals("True"))
                    LevelStatusTypeWrite.PlayOneShot(typeWriteAudio);
            yield return new WaitForSeconds(0.02f);
        }
        yield return new WaitForSeconds(2.0f);
        if (PlayerPrefs.GetString("GPSeries") == "Daily")
        {
            GameConstants.setDailyMission("Done");
            // The completion time is stored as a DateTime.ToBinary string, with a full day of
            // seconds (86400) remaining.
            PlayerPrefs.SetString("DailyMissionTime", System.DateTime.Now.ToBinary().ToString());
            PlayerPrefs.SetFloat("DailyMissionRemainingTime", 24 * 60 * 60);

            // LevelComp advances only when it is exactly one above the played level, e.g. Level 3
            // with LevelComp 4 becomes 5, while replaying Level 2 with LevelComp 4 changes
            // nothing; the daily series stops at 5 and otherwise sets LevelComp to 2.
            if (PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level") < 5)
            {
                if ((PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp") - PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level")) == 1)
                {
                    PlayerPrefs.SetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp",
                        PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp") + 1);
                }
            }
            else
                PlayerPrefs.SetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp", 2);
        }
        else if (PlayerPrefs.GetString("GPSeries") == "Support")
        {
            // The support series also calls setGameContracts and uses 16 as its limit, with the
            // same reset to 2 above it.
            GameConstants.setGameContracts();
            if (PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level") < 16)
            {
                if ((PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp") - PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level")) == 1)
                {
                    PlayerPrefs.SetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp",
                        PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp") + 1);
                }
            }
            else
                PlayerPrefs.SetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp", 2);
        }
        else if (PlayerPrefs.GetString("GPSeries") == "Primary")
        {
            // The primary series uses the same rule up to 16 but has no reset branch.
            if (PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level") < 16)
            {
                if ((PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp") - PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level")) == 1)
                {
                    PlayerPrefs.SetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp",
                        PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp") + 1);
                }
            }
        }

        yield return new WaitForSeconds(2.0f);
        showLoadingBar("gameup");          
    }

	/// <summary>
	/// "paused" spawns the loading prefab under the canvas and picks the target from action;
	/// "gameover" and "gameup" load MainMenu directly; other values do nothing.
	/// </summary>
	public void showLoadingBar(string gameStatus)
	{
		if(gameStatus.Equals("paused"))
		{
			GameObject _LoadingObj = Instantiate(LoadingObj);
			_LoadingObj.name = "Loading...";
			if(action.Equals("replay"))
			{
				// Both paused actions add the time since the scene loaded to the stored Timer
				// total before leaving.
				PlayerPrefs.SetFloat("Timer",PlayerPrefs.GetFloat("Timer") + Time.timeSinceLevelLoad);
				// Replay reloads the scene currently loaded.
				_LoadingObj.GetComponent<Loading_>().levelName(Application.loadedLevelName);
			}
			else if(action.Equals("main"))
			{
                PlayerPrefs.SetFloat("Timer",PlayerPrefs.GetFloat("Timer") + Time.timeSinceLevelLoad);
                _LoadingObj.GetComponent<Loading_>().levelName ("MainMenu");
				// Returning to the menu from pause resets GameStatus to "NONE", unlike the two
				// endings.
				PlayerPrefs.SetString("GameStatus","NONE");
			}
			_LoadingObj.transform.SetParent(CanvasObj.transform,false);
		}
		else if(gameStatus.Equals("gameover")||gameStatus.Equals("gameup"))
		{
			action = gameStatus;
			PlayerPrefs.SetFloat("Timer",PlayerPrefs.GetFloat("Timer") + Time.timeSinceLevelLoad);
			SceneManager.LoadScene("MainMenu");
		}
	}
	
	public void pauseButtonsAction(string type)
	{
		// The click needs an AudioSource component on this object and plays only when Sounds is
		// "True".
		if(PlayerPrefs.GetString("Sounds").Equals("True"))
			GetComponent<AudioSource>().PlayOneShot(click);
		// Only "replay" and "main" lead anywhere; the click plays for any type.
		if(type.Equals("replay"))
		{
			action = type;
            showLoadingBar("paused");
		}
		else if(type.Equals("main"))
		{
			action = type;
            showLoadingBar("paused");
		}
	}
	
	public bool isPause = false;
	public void setPauseStatus(bool status)
	{
		isPause = status;
	}
	public bool getPauseStatus()
	{
		return isPause;
	}
	public void Hud(string name)
	{
		
		// Only "pause" is handled; nothing here resets timeScale, which Awake sets back to 1 on
		// the next scene load.
		if(name.Equals("pause"))
		{
			if(PlayerPrefs.GetString("Sounds").Equals("True"))
				GetComponent<AudioSource>().PlayOneShot(click);

			isPause = true;

			GameObject _pauseMenu =  Instantiate(pauseMenu);
			// With timeScale 0, the WaitForSeconds delays and Time.deltaTime in this class stop
			// advancing.
			Time.timeScale = 0;
			_pauseMenu.transform.SetParent(CanvasObj.transform,false);			
			_pauseMenu.name = "PauseMenu";

			if (AdsManager.Instance)
				AdsManager.Instance.OnGamePause();
        }
    }
}
