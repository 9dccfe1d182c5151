/*
 * Runs one level of a mission-based game session. Awake reads the saved level from PlayerPrefs,
 * activates the matching child of levelTransform, moves the Player-tagged object to that level's
 * StartPoint, and picks a kill target and camera preset from level % 4. Each frame, Update shows
 * points and mission text, toggles pause on Escape, counts down gameTime and sets the end flags.
 * Once any end flag is set, it calls PanelControl and saves the next level as unlocked. The button
 * methods reload scenes, and gameNextButton first advances the saved level.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameScript : MonoBehaviour {
	public int level;
	[HideInInspector]
	public int killTotalEnemy;
	public bool isPause;
	public bool isOutOfTime;
	public bool isGameFailed;
	public bool isGameFinish;
	public bool sound = true;
	public AS_ActionCamera asc;
	public GameObject soundImage;
	public Text gameTimeText;
	public int gamePoint;
	public Text gamePointText;
	private int min;
	private int sec;
	private CNcontrol cnControl;

	public Transform levelTransform;
	public GameObject[] levels;
	public float gameTime = 120f;
	public float playerHP = 100f;
	public float playerStartHp = 100f;
	public bool[] levelList;
	private bool isBackClick;
	private float backClickDelay = 1f;
	private GameObject img;
	private Text _txt_mission;
	public GameObject missionButton;

	#region Main Method

	void Awake(){
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// Levels are 1-based, so the active level object is levels[level - 1].
		level = PlayerPrefs.GetInt("level",1);
		// Rebuilt from levelTransform's children in hierarchy order, replacing whatever the
		// inspector held.
		levels = new GameObject[levelTransform.childCount];
		int index =0;
		foreach (Transform child in levelTransform) {
			levels [index] = child.gameObject;
			index++;
		}
		levels [level - 1].SetActive (true);
		//Start point
		Transform startTransform = null;

		// If several children are named StartPoint, the last one found wins.
		foreach(Transform child in levels[level - 1].transform){
			if(child.gameObject.name == "StartPoint"){
				startTransform = child;
			}
		}

		GameObject player = GameObject.FindWithTag("Player");
		player.transform.position = startTransform.position;
		player.transform.rotation = startTransform.rotation;

		// There are 36 saved unlock flags, defaulting to false. Because levels are 1-based,
		// levelList[level] is the flag for the level after the current one.
		levelList = PlayerPrefsX.GetBoolArray("levelControl", false, 36);

		// Mission type cycles with level % 4, and column is level / 4 rounded down. For example,
		// level 7 gives type 3 and column 1, so the target is gameFact[2,1]. Type 2 needs only one
		// kill.
		int column = Mathf.FloorToInt((float)level / 4);
		if(level % 4 == 2){
			killTotalEnemy = 1;
			asc.PresetIndex = -1;
			asc.RandomIndex = true;
		}
		else if(level % 4 == 1){
			killTotalEnemy = gameDesc.gameFact[0,column];
			asc.PresetIndex = -1;
			asc.RandomIndex = true;
		}
		else if(level % 4 == 3){
			killTotalEnemy = gameDesc.gameFact[2,column];
			asc.PresetIndex = 1;
			asc.RandomIndex = false;
		}
		else if(level % 4 == 0){
			killTotalEnemy = gameDesc.gameFact[3,column];
			asc.PresetIndex = -1;
			asc.RandomIndex = true;
		}
	}

	void Start () {
		cnControl = (CNcontrol)FindObjectOfType(typeof(CNcontrol));
		playerStartHp = playerHP;

		_txt_mission = missionButton.transform.GetChild (0).gameObject.GetComponent<Text> ();
		img = missionButton.transform.GetChild (2).gameObject;

		sound = PlayerPrefsX.GetBool ("gameSound", true);
		if (sound) {
			AudioListener.pause = false;
		} else {
			AudioListener.pause = true;
		}
	}

	void Update () {
		// This runs every frame after the end, so the unlock check below only writes the first
		// time.
		if (isOutOfTime || isGameFinish || isGameFailed) {
			this.GetComponent<PanelControl> ().checkGamePanelControl ();
				// The bounds check stops the last level from indexing past the array.
				if (level < levelList.Length && !levelList [level]) {
					levelList [level] = true;
					PlayerPrefsX.SetBoolArray("levelControl",levelList);
				}
			isPause = true;
		} else {
			if(playerHP <= 0){
				isGameFailed = true;
			}
				
			gamePoint = PlayerPrefs.GetInt("points", 0);
			gamePointText.text = gamePoint +"";

			//phone
			  if (isBackClick) {
				if (backClickDelay > 0)
					backClickDelay -= Time.deltaTime;
				  else {
					  isBackClick = false;
					  backClickDelay = 1f;
				  }
			  } else if (Input.GetKeyDown (KeyCode.Escape)) {
				  isBackClick = true;
				  backClickDelay = 1f;
				  
				  isPause = !isPause;
					this.GetComponent<PanelControl> ().checkGamePanelControl ();
			  }


			if (!isGameFailed && !isGameFinish && !isOutOfTime) {
				// killTotalEnemy is expected to be decremented elsewhere; reaching zero finishes
				// the level.
				if (killTotalEnemy <= 0) {
					isGameFinish = true;
				}
				if (level % 4 == 2) {
					img.SetActive (true);
					_txt_mission.text = "  kill him";

				}
				else if(level % 4 == 1){
					img.SetActive(false);
					_txt_mission.text = killTotalEnemy +" m Shooting";
				}
				else if(level % 4 == 3){
					img.SetActive(false);
					_txt_mission.text = "x " + killTotalEnemy + "kill";
				}
				else if(level % 4 == 0){
					img.SetActive(false);
					_txt_mission.text = "x " + killTotalEnemy + " destroy tanker";
				}
			} else {

			}



					// gameTime 125.4 gives min 2 and sec 5, shown as "02:05".
					if (!isPause) {
						min = (int)gameTime / 60;
						sec = (int)gameTime % 60;
						gameTimeText.text = FormatTime();

						if (gameTime > 0)
							gameTime -= Time.deltaTime;
						else {
							isOutOfTime = true;
						}
					} else {
						// End flags set earlier in this same frame land here, and the near-zero
						// timeScale freezes gameplay.
						if (isOutOfTime || isGameFailed || isGameFinish)
								Time.timeScale = 0.001f;
				  	}
				  
			
				if(sound){
					soundImage.SetActive(true);
				}
				else{
					soundImage.SetActive(false);
				}
		}
	}

	public void gameSound(){
		sound = !sound;
		PlayerPrefsX.SetBool ("gameSound", sound);
		if (sound) {
			AudioListener.pause = false;
		} else {
			AudioListener.pause = true;
		}
	}

	/// <summary>
	/// Pads minutes and seconds to two digits each. Minutes can exceed two digits.
	/// </summary>
	public string FormatTime() {
		string time = string.Empty;

		if (min < 10)
			time = "0" + min.ToString() + ":";
		else
			time = min.ToString() + ":";

		if (sec < 10)
			time += "0" + sec.ToString();
		else
			time += sec.ToString();

		return time;
	}
	#endregion
	public void unPause(){
		isPause = false;
		this.GetComponent<PanelControl> ().checkGamePanelControl ();
	}

	public void gameNextButton(){
		if(level < levelList.Length){
			if (level < levelList.Length && !levelList [level]) {
				levelList [level] = true;
				PlayerPrefsX.SetBoolArray("levelControl",levelList);
			}
			// Reloading the same scene makes Awake read the advanced level.
			PlayerPrefs.SetInt("level",level+ 1);
			Application.LoadLevel(Application.loadedLevel);
		}
	}
	public void retryButton(){
		Application.LoadLevel(Application.loadedLevel);
	}
	public void menuButton(){
		// Scene index 0 is loaded as the menu.
		Application.LoadLevel(0);
	}
}
