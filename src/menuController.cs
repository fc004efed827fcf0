/*
 * Runs the main menu. Start resets the "rewarded" key, restores the control-mode checkmark and
 * sound toggles from PlayerPrefs, and hides the lock overlay of each level the stored
 * "levelComplete" value has passed. Button handlers open dialogs by setting one of the state
 * flags; Escape in Update reads those flags to step back, and gotoMainPage clears every flag and
 * shows the menu buttons again. The left and right buttons cycle carArrayIndex through cars, and
 * checkCarUnlock hides the play button for locked cars. The chosen index is saved to "selectedCar"
 * before a scene loads.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class menuController : MonoBehaviour
{
    public GameObject loadingImage;

    public GameObject settingDg;
    public GameObject helpDg;
    public GameObject quitDg;
    public GameObject soundOn;
    public GameObject soundOff;

    public GameObject steeringBtn;
    public GameObject buttonsBtn;
    public GameObject tiltBtn;

    public GameObject levelSelectionDg;

    public GameObject lockButton2;
    public GameObject lockButton3;
    public GameObject lockButton4;
    public GameObject lockButton5;
    public GameObject lockButton6;
    public GameObject lockButton7;
    public GameObject lockButton8;

    public GameObject lockButton9;
    public GameObject lockButton10;
    public GameObject lockButton11;
    public GameObject lockButton12;
    public GameObject lockButton13;
    public GameObject lockButton14;
    public GameObject lockButton15;

    public GameObject lockButton16;
    public GameObject lockButton17;
    public GameObject lockButton18;
    public GameObject lockButton19;
    public GameObject lockButton20;

    private bool isQuit = false;
    private bool isHelp = false;
    private bool isSetting = false;
    private bool isLevelSelection = false;
    private bool modeSelection = false;
    public GameObject menuBtns;

    public GameObject[] cars;
        int carArrayIndex = 0;

    public Image check;

    public Text lerpTest;
    private float val1 = 0;

    public Image brakeBar, handlingBar, powerBar;
    public GameObject playBtn;

    public Text lockText;

    public Text noVideoText;

    private Image soundOnImage, soundOffImage;

    float cv = 0;
    public GameObject modeSelectionDg;

    public GameObject videoButton;

    /// <summary>
    /// Static, so it survives scene loads; the free-flight interstitial is shown only on the first
    /// free-flight start in a run.
    /// </summary>
    private static bool ftAd = true;

    void Start()
    {
        // checkCarUnlock treats a "rewarded" value equal to the car index as unlocked; deleting
        // the key makes it read the default 0, so no car starts exempt.
        PlayerPrefs.DeleteKey("rewarded");
        soundOnImage = soundOn.GetComponent<Image>();
        soundOffImage = soundOff.GetComponent<Image>();

        lockText.enabled = false;
        playBtn.SetActive(true);

        // Gameplay scenes set the time scale to 0 on pause, game over and level completion, so it
        // is restored here.
        Time.timeScale = 1;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // An unset mode counts as "buttons"; the checkmark sits at x 218 for buttons and x -68 for
        // tilt, the same positions used by buttonsControl and tiltControl.
        if (PlayerPrefs.GetString("mode", "buttons") == "buttons")
        {
            check.rectTransform.localPosition = new Vector3(218, -64 , 0);
        }
        else
        {
            check.rectTransform.localPosition = new Vector3(-68, -64, 0);
        }

        isLevelSelection = false;
        gotoMainPage();

        if (PlayerPrefs.GetInt("volume") == 1)
        {
            AudioListener.volume = 1;
            soundOn.SetActive(true);
            soundOff.SetActive(false);
        }

        // With no default given, an unset key reads 0 and lands in this muted branch; values other
        // than 0 and 1 leave both toggles as placed in the scene.
        if (PlayerPrefs.GetInt("volume") == 0)
        {
            AudioListener.volume = 0;
            soundOn.SetActive(false);
            soundOff.SetActive(true);
        }

        // lockButtonN is hidden when levelComplete exceeds N + 1, with 2 as the default. Finishing
        // level N (build index N + 2) stores N + 3, which unlocks the next button. Example:
        // clearing level 2 stores 5, hiding lockButton2 and lockButton3.
        if (PlayerPrefs.GetInt("levelComplete", 2) > 3)
        {
            lockButton2.SetActive(false);
        }
        if (PlayerPrefs.GetInt("levelComplete", 2) > 4)
        {
            lockButton3.SetActive(false);
        }
        if (PlayerPrefs.GetInt("levelComplete", 2) > 5)
        {
            lockButton4.SetActive(false);
        }
        if (PlayerPrefs.GetInt("levelComplete", 2) > 6)
        {
            lockButton5.SetActive(false);
        }
        if (PlayerPrefs.GetInt("levelComplete", 2) > 7)
        {
            lockButton6.SetActive(false);
        }
        if (PlayerPrefs.GetInt("levelComplete", 2) > 8)
        {
            lockButton7.SetActive(false);
        }
        if (PlayerPrefs.GetInt("levelComplete", 2) > 9)
        {
            lockButton8.SetActive(false);
        }
        if (PlayerPrefs.GetInt("levelComplete", 2) > 10)
        {
            lockButton9.SetActive(false);
        }
        if (PlayerPrefs.GetInt("levelComplete", 2) > 11)
        {
            lockButton10.SetActive(false);
        }
        if (PlayerPrefs.GetInt("levelComplete", 2) > 12)
        {
            lockButton11.SetActive(false);
        }
        if (PlayerPrefs.GetInt("levelComplete", 2) > 13)
        {
            lockButton12.SetActive(false);
        }
        if (PlayerPrefs.GetInt("levelComplete", 2) > 14)
        {
            lockButton13.SetActive(false);
        }
        if (PlayerPrefs.GetInt("levelComplete", 2) > 15)
        {
            lockButton14.SetActive(false);
        }
        if (PlayerPrefs.GetInt("levelComplete", 2) > 16)
        {
            lockButton15.SetActive(false);
        }
        if (PlayerPrefs.GetInt("levelComplete", 2) > 17)
        {
            lockButton16.SetActive(false);
        }
        if (PlayerPrefs.GetInt("levelComplete", 2) > 18)
        {
            lockButton17.SetActive(false);
        }
        if (PlayerPrefs.GetInt("levelComplete", 2) > 19)
        {
            lockButton18.SetActive(false);
        }
        if (PlayerPrefs.GetInt("levelComplete", 2) > 20)
        {
            lockButton19.SetActive(false);
        }
        if (PlayerPrefs.GetInt("levelComplete", 2) > 21)
        {
            lockButton20.SetActive(false);
        }

        modeSelectionDg.SetActive(false);
        videoButton.SetActive(false);
    }

    void Update()
    {

        // Escape steps back one level: from level selection it returns to mode selection, from any
        // other dialog to the main page, and from the main page it toggles the quit dialog.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (isHelp || isSetting || modeSelection || isLevelSelection)
            {
                if (isLevelSelection)
                {
                    playButton();
                }
                else
                {
                    gotoMainPage();
                }

            }
            else
            {
                isQuit = !isQuit;
                if (isQuit)
                {
                    menuBtns.SetActive(false);
                    quitDg.SetActive(true);
                }
                else
                {
                    gotoMainPage();
                }
            }
        }
    }

    /// <summary>
    /// The selected car is saved before level selection opens, so the level scene can read it in
    /// its Start.
    /// </summary>
    public void careerButton()
    {
        PlayerPrefs.SetInt("selectedCar", carArrayIndex);
        isLevelSelection = true;
        levelSelectionDg.SetActive(true);
        menuBtns.SetActive(false);
    }

    public void freeFlightButton()
    {
        PlayerPrefs.SetInt("selectedCar", carArrayIndex);
        loadingImage.SetActive(true);
        // Free flight is build index 2.
        Application.LoadLevel(2);

        if(ftAd == true){
            AdsManager.ShowAdmobInterstitial();
            ftAd=false;
        }

    }

    /// <summary>
    /// Also serves as the back step from level selection, so it hides that dialog and clears its
    /// flag.
    /// </summary>
    public void playButton()
    {
        menuBtns.SetActive(false);
        modeSelection = true;
        modeSelectionDg.SetActive(true);
        levelSelectionDg.SetActive(false);
        isLevelSelection = false;



    }

    public void settingButton()
    {
        isSetting = true;
        settingDg.SetActive(true);
        menuBtns.SetActive(false);
    }

    public void helpButton()
    {
        isHelp = true;
        helpDg.SetActive(true);

    }

    public void moreButton()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=SampleStudio");

    }

    /// <summary>
    /// Choosing a control mode also marks firstTimePlay as "false".
    /// </summary>
    public void buttonsControl()
    {

        PlayerPrefs.SetString("mode", "buttons");
        PlayerPrefs.SetString("firstTimePlay", "false");
        check.rectTransform.localPosition = new Vector3(218, -64, 0);
    }

    public void tiltControl()
    {

        PlayerPrefs.SetString("mode", "tilt");
        PlayerPrefs.SetString("firstTimePlay", "false");
        check.rectTransform.localPosition = new Vector3(-68, -64, 0);
    }


    //sound buttons

    public void soundOnButton()
    {
        // This handler sits on the visible "on" icon, so pressing it mutes and swaps to the "off"
        // icon; soundOffButton does the reverse.
        AudioListener.volume = 0;
        PlayerPrefs.SetInt("volume", 0);

        soundOn.SetActive(false);
        soundOff.SetActive(true);
    }

    public void soundOffButton()
    {
        AudioListener.volume = 1;
        PlayerPrefs.SetInt("volume", 1);

        soundOn.SetActive(true);
        soundOff.SetActive(false);
    }

    public void yesButton()
    {
        Application.Quit();
    }

    /// <summary>
    /// Clearing every flag here is what makes Escape treat the menu as the top level and open the
    /// quit dialog next time.
    /// </summary>
    public void gotoMainPage()
    {
        menuBtns.SetActive(true);
        settingDg.SetActive(false);
        levelSelectionDg.SetActive(false);
        helpDg.SetActive(false);
        quitDg.SetActive(false);
        modeSelectionDg.SetActive(false);
        isQuit = false;
        isHelp = false;
        isSetting = false;
        isLevelSelection = false;
        modeSelection = false;
        PlayerPrefs.GetInt("volume", 1);
    }

    void disable()
    {
        noVideoText.enabled = false;
    }


    /// <summary>
    /// Car 1 stays locked while levelComplete is below 5, car 2 below 10 and car 3 below 13, unless
    /// "rewarded" equals that car's index. An unset levelComplete reads 0 here. Example: index 2
    /// with stored 7 and no reward shows "Clear Level 8" and hides play.
    /// </summary>
    void checkCarUnlock()
    {
        if (carArrayIndex == 1 && PlayerPrefs.GetInt("levelComplete", 0) < 5 && PlayerPrefs.GetInt("rewarded", 0) != 1)
        {
            lockText.enabled = true;
            lockText.text = "Clear Level 3 ";
            playBtn.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("levelComplete", 0) < 10 && carArrayIndex == 2 && PlayerPrefs.GetInt("rewarded", 0) != 2)
        {
            lockText.enabled = true;
            lockText.text = "Clear Level 8";
            playBtn.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("levelComplete", 0) < 13 && carArrayIndex == 3 && PlayerPrefs.GetInt("rewarded", 0) != 3)
        {
            lockText.enabled = true;
            lockText.text = "Clear Level 11";
            playBtn.SetActive(false);
        }
        else
        {
            lockText.enabled = false;
            playBtn.SetActive(true);
        }

        if (carArrayIndex == 0)
        {
        }

        if (carArrayIndex == 1)
        {
        }

        if (carArrayIndex == 2)
        {
        }
    }

    /// <summary>
    /// All cars are hidden first so exactly one is shown. With 4 cars, index 3 becomes 4, fails the
    /// bound and wraps to 0.
    /// </summary>
    public void rightButton()
    {
        carArrayIndex++;

        foreach (var myCar in cars)
        {
            myCar.SetActive(false);

        }

        if (carArrayIndex < cars.Length)
        {
            cars[carArrayIndex].SetActive(true);

        }
        else
        {
            // Wrapping to car 0 restores the play button; checkCarUnlock then recomputes the lock
            // state anyway.
            carArrayIndex = 0;
            cars[0].SetActive(true);
            lockText.enabled = false;
            playBtn.SetActive(true);
        }

        checkCarUnlock();
        if(carArrayIndex == 0){
            videoButton.SetActive(false);
        }
        else{

        }

    }

    public void leftButton()
    {
        carArrayIndex--;
        foreach (var myCar in cars)
        {
            myCar.SetActive(false);
        }

        if (carArrayIndex >= 0)
        {
            cars[carArrayIndex].SetActive(true);

        }
        else
        {
            // Stepping left from index 0 gives -1, which wraps to the last car.
            carArrayIndex = cars.Length - 1;
            cars[carArrayIndex].SetActive(true);
        }

        checkCarUnlock();
        if(carArrayIndex == 0){
            videoButton.SetActive(false);
        }
        else{
        }
    }

    #region level selection

    /// <summary>
    /// Each levelN button loads build index N + 2; level 1 loads index 3 asynchronously, while the
    /// others use LoadLevel.
    /// </summary>
    public void level1_Button()
    {
        AdsManager.ShowAdmobInterstitial();
        loadingImage.SetActive(true);
        Application.LoadLevelAsync(3);
    }

    public void level2_Button()
    {
        AdsManager.ShowAdmobInterstitial();
        loadingImage.SetActive(true);
        Application.LoadLevel(4);
    }

    public void level3_Button()
    {
        AdsManager.ShowAdmobInterstitial();
        loadingImage.SetActive(true);
         Application.LoadLevel(5);
    }

    public void level4_Button()
    {
        AdsManager.ShowAdmobInterstitial();
        loadingImage.SetActive(true);
           Application.LoadLevel(6);
    }

    public void level5_Button()
    {
        AdsManager.ShowAdmobInterstitial();
        loadingImage.SetActive(true);
             Application.LoadLevel(7);
    }

    public void level6_Button()
    {
        AdsManager.ShowAdmobInterstitial();
        loadingImage.SetActive(true);
              Application.LoadLevel(8);
    }

    public void level7_Button()
    {
        AdsManager.ShowAdmobInterstitial();
        loadingImage.SetActive(true);
             Application.LoadLevel(9);
    }

    public void level8_Button()
    {
        AdsManager.ShowAdmobInterstitial();
        loadingImage.SetActive(true);
          Application.LoadLevel(10);
    }

    public void level9_Button()
    {
        AdsManager.ShowAdmobInterstitial();
        loadingImage.SetActive(true);
        Application.LoadLevel(11);
    }

    public void level10_Button()
    {
        AdsManager.ShowAdmobInterstitial();
        loadingImage.SetActive(true);
        Application.LoadLevel(12);

    }

    public void level11_Button()
    {
        AdsManager.ShowAdmobInterstitial();
        loadingImage.SetActive(true);
        Application.LoadLevel(13);
    }

    public void level12_Button()
    {
        AdsManager.ShowAdmobInterstitial();
        loadingImage.SetActive(true);
        Application.LoadLevel(14);
    }

    public void level13_Button()
    {
        AdsManager.ShowAdmobInterstitial();
        loadingImage.SetActive(true);
        Application.LoadLevel(15);
    }

    public void level14_Button()
    {
        AdsManager.ShowAdmobInterstitial();
        loadingImage.SetActive(true);
        Application.LoadLevel(16);
    }

    public void level15_Button()
    {
        AdsManager.ShowAdmobInterstitial();
        loadingImage.SetActive(true);
        Application.LoadLevel(17);
    }

    public void level16_Button()
    {
        AdsManager.ShowAdmobInterstitial();
        loadingImage.SetActive(true);
        Application.LoadLevel(18);
    }

    public void level17_Button()
    {
        AdsManager.ShowAdmobInterstitial();
        loadingImage.SetActive(true);
        Application.LoadLevel(19);
    }

    public void level18_Button()
    {
        AdsManager.ShowAdmobInterstitial();
        loadingImage.SetActive(true);
        Application.LoadLevel(20);
    }

    public void level19_Button()
    {
        AdsManager.ShowAdmobInterstitial();
        loadingImage.SetActive(true);
        Application.LoadLevel(21);
    }

    public void level20_Button()
    {
        AdsManager.ShowAdmobInterstitial();
        loadingImage.SetActive(true);
        Application.LoadLevel(22);
    }

    #endregion level selection


}
