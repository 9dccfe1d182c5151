/*
 * Runs the rifle store, where the player cycles through five rifles, buys unowned ones with stored
 * points and equips one. Ownership is kept as a bool array through PlayerPrefsX, while points and
 * the equipped index are kept in PlayerPrefs. MenuScript enables this component in the store state
 * and disables it in the main and loading states, which shows and hides a rotating display. After
 * each browse or purchase the buy panel or the select button is shown, depending on ownership.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreScript : MonoBehaviour {
    public Text _textSniperName;
    /// <summary>
    /// Ownership per rifle, indexed like sniperList and sniperPay; all three need five entries to
    /// match the wrap bounds in buttonRLClick.
    /// </summary>
    public bool[] sniperCheck;

    public GameObject buyPanel;
    public GameObject selectButton;
    private string[] sniperList = new string[]{"AWP",
        "Dragunov",
        "M24E1",
        "WP SR_M82 HR",
        "WP Steyr Elite",

            };
    public int[] sniperPay = new int[] { 0, 5000, 7500, 10000, 12500 };

    public Transform parentTransform;

    /// <summary>
    /// showSniper is the rifle being browsed; MenuScript reads it to pick the displayed model.
    /// </summary>
    public int showSniper, currentSniper;

	// Use this for initialization
	void OnEnable () {
        parentTransform.gameObject.SetActive(true);
        sniperCheck = PlayerPrefsX.GetBoolArray("sniperAlinmismi", false, 5);
        // Makes the free first rifle count as owned and saves that.
        if (!sniperCheck[0])
        {
            sniperCheck[0] = true;
            PlayerPrefsX.SetBoolArray("sniperAlinmismi", sniperCheck);
        }
        

	}
    /// <summary>
    /// OnEnable runs first, so sniperCheck is already loaded when it is indexed here.
    /// </summary>
    void Start()
    {
        currentSniper = PlayerPrefs.GetInt("currentSniper", 0);
        showSniper = currentSniper;
        if (sniperCheck[showSniper])
        {
            buyPanel.SetActive(false);
            selectButton.SetActive(true);
        }
        _textSniperName.text = sniperList[showSniper];
    }
	
	// Update is called once per frame
	void Update () {

        // Turns 20 degrees per second about its local up axis.
        parentTransform.Rotate(Vector3.up * Time.deltaTime * 20.0f);
	}

    void OnDisable()
    {
        // Unity's null check also fails for a destroyed display, as during scene teardown.
        if (parentTransform)
        {
            parentTransform.gameObject.SetActive(false);
        }

    }
    public void buttonRLClick(bool isRight)
    {
        if (isRight)
        {
            showSniper++;
            // Wraps both ways: 4 going right becomes 0, and 0 going left becomes 4.
            if (showSniper > 4)
                showSniper = 0;
        }
        else 
        {
            showSniper--;
            if (showSniper < 0)
                showSniper = 4;
        }

        if (!sniperCheck[showSniper])
        {
            buyPanel.SetActive(true);
            selectButton.SetActive(false);
            // The price text is read from the buy panel's second child.
            buyPanel.transform.GetChild(1).gameObject.GetComponent<Text>().text = sniperPay[showSniper] + " points";
        }
        else 
        {
            buyPanel.SetActive(false);
            selectButton.SetActive(true);
            
        }
        _textSniperName.text = sniperList[showSniper];
    }

    public void buyButton()
    {
        int currentPoints = 0;

        currentPoints = PlayerPrefs.GetInt("points", 0);




        // With 7500 points, buying index 2 succeeds and leaves 0; with 7499 nothing is saved and
        // the buy panel stays.
        if (sniperPay[showSniper] <= currentPoints)
        {
            sniperCheck[showSniper] = true;
            // A purchase also equips the rifle.
            PlayerPrefs.SetInt("currentSniper", showSniper);
            PlayerPrefsX.SetBoolArray("sniperAlinmismi", sniperCheck);

            currentPoints = currentPoints - sniperPay[showSniper];
            PlayerPrefs.SetInt("points", currentPoints);

        }

        if (!sniperCheck[showSniper])
        {
            buyPanel.SetActive(true);
            selectButton.SetActive(false);
            buyPanel.transform.GetChild(1).gameObject.GetComponent<Text>().text = sniperPay[showSniper] + " points";
        }
        else
        {
            buyPanel.SetActive(false);
            selectButton.SetActive(true);

        }



    }


    public void selectButtonClick()
    {
        PlayerPrefs.SetInt("currentSniper", showSniper);

        // Once in the main menu, MenuScript disables this component on its next step.
        GetComponent<MenuScript>().changePanel(0);
    }
}
