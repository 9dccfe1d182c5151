/*
 * Handles in-game overlays and ad timing for a level. Start initialises the StartApp wrapper,
 * preloads an ad and bumps a persisted counter so that every seventh level start shows an ad after
 * four seconds. checkGamePanelControl reads GameScript flags on the same GameObject and shows the
 * complete, failed or pause panel, or the play panels when none applies. It queues one ad the
 * first time the level ends.
 */
using UnityEngine;
using StartApp;
public class PanelControl : MonoBehaviour
{

    public GameObject levelFailedPanel;
    public GameObject levelCompletePanel;
    public GameObject levelPausePanel;
    public GameObject levelDescPanel;
    public GameObject[] oyunPanelleri;
    public int reklamBasilacakMi;

    bool reklamBasildimi;

	// Use this for initialization
	void Start ()
    {
        StartApp.StartAppWrapper.init();
        StartApp.StartAppWrapper.loadAd();
        
        
        // The counter persists across scenes and sessions: a stored 6 becomes 7, and 7 % 7 == 0
        // schedules the ad.
        reklamBasilacakMi = PlayerPrefs.GetInt("reklamStartBasilacakMi", 0);
        reklamBasilacakMi++;
        PlayerPrefs.SetInt("reklamStartBasilacakMi", reklamBasilacakMi);

        if (reklamBasilacakMi % 7 == 0)
        {
            Invoke("reklamBas", 4.0f);
        }
     

    }
	
	// Update is called once per frame
	void Update ()
    {

	}

    /// <summary>
    /// Shows the loaded ad and then loads the next one; Invoke calls it by name.
    /// </summary>
    public void reklamBas()
    {
        StartApp.StartAppWrapper.showAd();
        StartApp.StartAppWrapper.loadAd();
    }

    void closeGamePanel()
    {
        for (int i = 0; i < oyunPanelleri.Length; i++)
        {
            oyunPanelleri[i].SetActive(false);
        }
    }

    public void checkGamePanelControl()
    {
        // Checks run in priority order: finish beats fail or timeout, and both beat pause.
        if (GetComponent<GameScript>().isGameFinish)
        {
            closeGamePanel();
            levelFailedPanel.SetActive(false);
            levelPausePanel.SetActive(false);
            levelCompletePanel.SetActive(true);
            // reklamBasildimi is never cleared, so this instance queues at most one ad for a win
            // or a loss.
            if (!reklamBasildimi)
            {
                reklamBasildimi = true;
                Invoke("reklamBas", 0.7f);
            }
        }
        else if (GetComponent<GameScript>().isGameFailed || GetComponent<GameScript>().isOutOfTime)
        {
            closeGamePanel();
            levelCompletePanel.SetActive(false);
            levelPausePanel.SetActive(false);
            if (!reklamBasildimi)
            {
                reklamBasildimi = true;
                Invoke("reklamBas", 0.7f);
            }
            levelFailedPanel.SetActive(true);




        }
        else if (GetComponent<GameScript>().isPause)
        {
            closeGamePanel();
            levelFailedPanel.SetActive(false);
            levelCompletePanel.SetActive(false);
            levelPausePanel.SetActive(true);
        }
        else
        {
            levelPausePanel.SetActive(false);
            levelFailedPanel.SetActive(false);
            levelCompletePanel.SetActive(false);
            closeGamePanel();

            // Looked up on each call. oyunPanelleri[0] is always shown, with [1] when not zooming
            // or [2] when zooming.
            Gun gun = (Gun)GameObject.FindObjectOfType(typeof(Gun));

            if (!gun.Zooming)
            {
                oyunPanelleri[1].SetActive(true);
                oyunPanelleri[0].SetActive(true);
            }
            else
            {
                oyunPanelleri[2].SetActive(true);
                oyunPanelleri[0].SetActive(true);


            }




        }
    }
}
