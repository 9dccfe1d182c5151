/*
 * Runs the main menu scene from one state value that decides which of four panels is shown, where
 * a soldier model glides to and which rifle model it holds. It also runs the Escape-to-quit
 * countdown and the timed loading bar. Buttons call changePanel or playButton, which set the state
 * and restart the glide clock. Each FixedUpdate then reads points and the rifle choice from
 * PlayerPrefs, moves the soldier toward the state's anchor transform and toggles StoreScript on
 * the same GameObject. It ends by calling openPanel so the panels match the state.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuScript : MonoBehaviour
{
    /// <summary>
    /// openPanel needs at least four entries, indexed by changePanel's argument (0 main, 1 level, 2
    /// store, 3 loading), not by the enum values.
    /// </summary>
    public GameObject[] panel;
    public GameObject backButtonOpenPanel;
    /// <summary>
    /// Set by Escape on the main menu or by setApplicationExit; the countdown only runs while the
    /// state is main menu.
    /// </summary>
    private bool applicationExit;
    public Text totalPoints;
    public Text _cancelTime;
    public Transform soldier;
    public int LoadingLevel;
    private string developerName = GameInit.developerName;
    /// <summary>
    /// The 2.0 initializer is replaced with 1.0 on the first Escape before it is ever read.
    /// </summary>
    private float backClickDelay = 2.0f;
    /// <summary>
    /// Seconds left before quitting; reset to 5 on every main-menu step with no pending exit.
    /// </summary>
    private float exitTime = 5.0f;
    int min;
    int sec;

    public Transform mainTransform;
    public Transform storeTransform;
    public Transform levelTransform;
    public GameObject[] soldierSniper;
    menuState _menuState;
    bool isBackClick;
    /// <summary>
    /// Reset by changePanel, so each panel change restarts the glide from a slow start.
    /// </summary>
    public float startTime = 0;
    private float journeyLength;

    public float speed = 0.3F;
    public Text loadingLevelText;
    public Slider loadingSlider;

    void Start()
    {
        _menuState = menuState.mainMenu;
        // The level that scene 1 opens, zero-based.
        LoadingLevel = PlayerPrefs.GetInt("level", 1) - 1;
       
        hideSoldierSniper();
        startTime = Time.time;
    }

    void hideSoldierSniper()
    {

        foreach (GameObject sniper in soldierSniper)
        {
            sniper.SetActive(false);
        }


    }



    void FixedUpdate()
    {
        // Grows with time since the last panel change: speed 0.3 and 2 s give 0.6.
        float distCovered = (Time.time - startTime) * speed;

        // Every branch that moves the soldier sets this from the journey it has just measured to its
        // own spot. A 0/0 = NaN there is filtered out in the main-menu branch.
        float fracJourney;

        totalPoints.text = PlayerPrefs.GetInt("points", 0) + " points";

        // Debounce: after one Escape, further presses are ignored until backClickDelay counts
        // down from 1.0, about a second.
        if (isBackClick)
        {
            if (backClickDelay > 0f)
            {
                backClickDelay -= Time.deltaTime;
            }
            else
            {
                isBackClick = false;
                backClickDelay = 1.0f;
            }
        }
        else if (Input.GetKeyDown(KeyCode.Escape))
        {
            isBackClick = true;
            backClickDelay = 1.0f;

            if (_menuState == menuState.levelMenu)
            {
                _menuState = menuState.mainMenu;
            }
            else if (_menuState == menuState.storeMenu)
            {
                _menuState = menuState.mainMenu;
            }
            else if (_menuState == menuState.loadingMenu)
            {

            }
            else if (_menuState == menuState.mainMenu)
            {
                applicationExit = true;

            }
        }

        // Clears last step's rifle so each branch below can show exactly one again.
        hideSoldierSniper();

        if (_menuState == menuState.mainMenu)
        {
            if (!soldier.gameObject.activeSelf)
            {
                soldier.gameObject.SetActive(true);
            }



            journeyLength = Vector3.Distance(soldier.position, mainTransform.position);
            // Lerp starts from the soldier's current position, so the move eases in: distCovered
            // 0.6 with 3 units left gives 0.2, closing a fifth of the gap; the fraction grows as
            // the gap shrinks, and Lerp clamps it at 1.
            fracJourney = distCovered / journeyLength;

            Vector3 newPosition = Vector3.Lerp(soldier.position, mainTransform.position, fracJourney);

            if (!float.IsNaN(newPosition.x) && !float.IsNaN(newPosition.y) && !float.IsNaN(newPosition.z))
            {
                soldier.position = newPosition;
            }

            // Rotation is not eased: the anchor's world Euler angles are copied straight into the
            // soldier's local angles.
            soldier.localEulerAngles = new Vector3(mainTransform.rotation.eulerAngles.x, mainTransform.rotation.eulerAngles.y, mainTransform.rotation.eulerAngles.z);
            if (applicationExit)
            {
                backButtonOpenPanel.SetActive(true);
                // The cast happens before the division, so exitTime 4.7 gives min 0 and sec 4;
                // both come from before this step's decrement.
                min = (int)exitTime / 60;
                sec = (int)exitTime % 60;

                if (exitTime > 0)
                {
                    exitTime -= Time.deltaTime;
                    _cancelTime.text = FormatTime();
                }
                else
                {
                    quitButton();
                }
            }
            else
            {
                // A cancel through setApplicationExit(false) lands here, hiding the prompt and
                // restoring the full five seconds.
                backButtonOpenPanel.SetActive(false);
                exitTime = 5.0f;
            }

            // Main, level and loading show the equipped rifle; the store shows the one being
            // browsed.
            soldierSniper[PlayerPrefs.GetInt("currentSniper", 0)].SetActive(true);
            // Disabling StoreScript runs its OnDisable, which hides the store's rotating display.
            this.GetComponent<StoreScript>().enabled = false;
        }
        else if (_menuState == menuState.levelMenu)
        {


            if (!soldier.gameObject.activeSelf)
            {
                soldier.gameObject.SetActive(true);
            }

            soldier.localEulerAngles = new Vector3(levelTransform.rotation.eulerAngles.x, levelTransform.rotation.eulerAngles.y, levelTransform.rotation.eulerAngles.z);
            soldierSniper[PlayerPrefs.GetInt("currentSniper", 0)].SetActive(true);
            journeyLength = Vector3.Distance(soldier.position, levelTransform.position);
            fracJourney = distCovered / journeyLength;
            soldier.position = Vector3.Lerp(soldier.position, levelTransform.position, fracJourney);

        }
        else if (_menuState == menuState.storeMenu)
        {
            if (!soldier.gameObject.activeSelf)
            {
                soldier.gameObject.SetActive(true);
            }
            soldierSniper[this.GetComponent<StoreScript>().showSniper].SetActive(true);

            journeyLength = Vector3.Distance(soldier.position, storeTransform.position);
            fracJourney = distCovered / journeyLength;

            soldier.localEulerAngles = new Vector3(storeTransform.rotation.eulerAngles.x, storeTransform.rotation.eulerAngles.y, storeTransform.rotation.eulerAngles.z);
            soldier.position = Vector3.Lerp(soldier.position, storeTransform.position, fracJourney);

            // Enabling runs StoreScript.OnEnable, which shows the display and reloads ownership
            // flags.
            if (!this.GetComponent<StoreScript>().isActiveAndEnabled)
            {
                this.GetComponent<StoreScript>().enabled = true;
            }



        }
        else if (_menuState == menuState.loadingMenu)
        {
            this.GetComponent<StoreScript>().enabled = false;

            // Addition runs before concatenation: a stored level of 3 gives LoadingLevel 2 and the
            // text "3".
            loadingLevelText.text = LoadingLevel + 1 + string.Empty;

            // Inside FixedUpdate Time.deltaTime returns the fixed step, so filling from zero takes
            // about maxValue seconds.
            if (loadingSlider.value < loadingSlider.maxValue)
            {
                loadingSlider.value += Time.deltaTime;
            }
            else
            {
                loadingLevelFunction();
            }

            soldierSniper[PlayerPrefs.GetInt("currentSniper", 0)].SetActive(true);
            totalPoints.transform.parent.gameObject.SetActive(false);



        }



        // Runs last so the panels reflect any state change made by Escape during this step.
        openPanel();
    }


    /// <summary>
    /// Maps 0 to main, 1 to level, 2 to store, 3 to loading and any other value to main.
    /// </summary>
    public void changePanel(int m)
    {
        switch (m)
        {
            case 0:
                {
                    _menuState = menuState.mainMenu;
                }
                break;
            case 1:
                {
                    _menuState = menuState.levelMenu;
                }
                break;
            case 2:
                {
                    _menuState = menuState.storeMenu;
                }
                break;
            case 3:
                {
                    _menuState = menuState.loadingMenu;

                }
                break;

            default:
                {

                    _menuState = menuState.mainMenu;
                }
                break;
        }

        startTime = Time.time;


    }



    public void playButton()
    {
        changePanel(1);
    }

    public void moreGame()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=" + developerName);
    }

    public void quitButton()
    {
        Application.Quit();
    }

    /// <summary>
    /// Hides every panel and then shows the one for the current state.
    /// </summary>
    public void openPanel()
    {
        foreach (GameObject item in panel)
        {

            item.SetActive(false);
        }



        switch (_menuState)
        {
            case menuState.levelMenu:
                {
                    panel[1].SetActive(true);
                    break;
                }
            case menuState.loadingMenu:
                {
                    panel[3].SetActive(true);
                    break;
                }
            case menuState.mainMenu:
                {
                    panel[0].SetActive(true);
                    break;
                }
            case menuState.storeMenu:
                {
                    panel[2].SetActive(true);
                    break;
                }
            default:
                {
                    panel[0].SetActive(true);
                    break;
                }

        }


    }

    /// <summary>
    /// For a UI button: false makes the next main-menu step hide the prompt and reset the
    /// countdown.
    /// </summary>
    public void setApplicationExit(bool ispress)
    {
        applicationExit = ispress;
    }

    /// <summary>
    /// Pads each part to two digits: min 0 and sec 5 give 00:05, min 12 and sec 30 give 12:30.
    /// </summary>
    public string FormatTime()
    {
        string time = string.Empty;


        if (min < 10)
        {
            time = "0" + min.ToString() + ":";

        }
        else
        {
            time = min.ToString() + ":";
        }

        if (sec < 10)
        {
            time = time + "0" + sec.ToString();
        }
        else
        {
            time += sec.ToString();
        }

        return time;
    }

    public void loadingLevelFunction()
    {
        Application.LoadLevel(1);
    }


    /// <summary>
    /// showSplash is called from every OnGUI call, which Unity can make several times per frame.
    /// </summary>
    void OnGUI()
    {
        StartApp.StartAppWrapper.showSplash();
    }

    /// <summary>
    /// Values for loading and store differ from the panel indices; only the names are compared.
    /// </summary>
    private enum menuState
    {
        mainMenu = 0,
        levelMenu = 1,
        loadingMenu = 2,
        storeMenu = 3,
    }
}
