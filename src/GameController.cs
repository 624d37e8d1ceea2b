/*
 * Runs the main menu scene. It keeps the player's cash, gold, energy, XP, level and score in
 * PlayerPrefs and shows them in the header UI. It also switches menu panels with alpha fades and
 * opens the exit dialog. Start fills in any missing prefs, reads the XP needed for the current
 * level from a bundled XML resource, refreshes every header value, and then picks a menu or result
 * popup from saved status strings. Every stat change goes through setHeaderUI, which writes the
 * pref first and then redraws. Cash and gold from UpdateCash and UpdateGold are counted up frame
 * by frame in Update and written only when the count reaches its target.
 */
using System.Xml;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.IO;

public class GameController : MonoBehaviour
{
    public Text callback;
    public GameObject popup;
    public GameObject FreeCash;
    public GameObject weaponsParent;

    #region UI References
    [Space(10)]
    [Header("	UI Level & XP ")]
    public Text lvlTxt;
    public int currentLvl;
    public Text xpText;
    public int currentXp;
    public int nextTargetXp;
    public Image xpBar;

    [Space(10)]
    [Header("	UI Energy ")]
    public int currentEnergy;
    public int TotalEnergy;
    public Image energyBar;

    [Space(10)]
    [Header("	UI Assets ")]
    public Text goldTxt;
    public Text cashTxt;
    public Text scoreTxt;

    [Space(10)]
    [Header("	UI Menues ")]
    public GameObject GameUp;
    public GameObject GameOver;
    #endregion

    #region Fields
    public GameObject[] Tasks;
    public GameObject[] Menues;
    public Text UserName;
    public GameObject[] ObjectsOnCanvas;
    public GameObject TutorialGuidePopUp;
    public GameObject UnlockAllButton;
    #endregion

    #region Variables
    public int xpNeeded;
    public int levelNo;
    private float timerCash = 0f;
    private float timerGold = 0f;


    public float timeToReachDefault = 2f;
    public string CurrentMenuName = string.Empty;
    public ParticleSystem CashEffect;
    public ParticleSystem GoldEffect;
    public float timeToReachfrom;
    public float timeToReach;
    public bool isReached, isOnDefault, goToDefault;
    public Transform CameraLookMenu;
    public GameObject[] cameraViewPoint;
    public Transform CameraDefaultaPos;
    /// <summary>
    /// Update fades these two CanvasGroups toward the matching targets below. OpenMenu sets them,
    /// so at most one panel fades in and one fades out at a time.
    /// </summary>
    private CanvasGroup currentAlphaObj, preAlphaObj;
    private float nextTargetAlpha, preTargetAlpha;

    /// <summary>
    /// Per-counter state: current is the number on screen, target is the stored total plus the
    /// increment, and value is the increment that is saved once the counter finishes.
    /// </summary>
    private int cashTarget = 0, cashCurrent = 0, cashValue = 0;
    private int goldTarget = 0, goldCurrent = 0, goldValue = 0;
    private int xpTarget = 0, xpCurrent = 0, xpValue = 0;
    private int lvlTarget = 0, lvlCurrent = 0, lvlValue = 0;
    /// <summary>
    /// isCounter lets Update run the counters at all; each per-stat flag marks a count that is
    /// still in progress.
    /// </summary>
    private bool isCounter, isCashUpdated, isGoldUpdated, isXpUpdated, isLevelUpdated;
    #endregion

    #region Loading XML 
    /// <summary>
    /// Looks for the file at the persistentDataPath-based path with ".xml" appended. If the file is
    /// absent nothing is read, and xpNeeded and levelNo keep their values.
    /// </summary>
    void checkFileExists(string fileName)
    {
        if (File.Exists(getPath(fileName) + ".xml"))
        {
            readingXmlData(File.ReadAllText(getPath(fileName) + ".xml"));
        }
    }

    string getPath(string name)
    {
        // The name is joined straight onto the folder path, with no separator added here.
        return Application.persistentDataPath + name;
    }


    /// <summary>
    /// Reads the last child of the document's last child as the level table. It takes the entry
    /// named "xp_" plus the stored level (level 3 reads "xp_3") and copies its xp_need and
    /// player_level. If no entry matches, both fields stay as they were; int.Parse throws on
    /// non-numeric text.
    /// </summary>
    void readingXmlData(string data)
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(data);
        // let's start reading
        XmlNode tableList = doc.LastChild.LastChild;
        for (int i = 0, count = tableList.ChildNodes.Count; i < count; i++)
        {
            XmlNode item = tableList.ChildNodes.Item(i);
            if (item.Name.Equals("xp_"+ PlayerPrefs.GetInt("curr_lvl").ToString()))
            {
                for (int j = 0; j < item.ChildNodes.Count; j++)
                {
                    XmlNode field = item.ChildNodes.Item(j);
                    if (field.Name == "xp_need")
                    {
                        xpNeeded = int.Parse(field.InnerText);
                    }
                    else if(field.Name == "player_level")
                    {
                        levelNo = int.Parse(field.InnerText);
                    }
                    
                }
            }
        }
    }


    /// <summary>
    /// Cuts the last five characters of dataPath, then the last path segment, and appends
    /// "/Documents". For example, "/a/b/App.app/Data" becomes "/a/b/App.app", then "/a/b", then
    /// "/a/b/Documents".
    /// </summary>
    private string GetiPhoneDocumentsPath()
    {
        string path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
        path = path.Substring(0, path.LastIndexOf('/'));
        return path + "/Documents";
    }
    #endregion

    public void freeCashButton()
    {
        // Parents with worldPositionStays false, so the popup keeps its prefab layout inside this
        // canvas.
        GameObject go = Instantiate(FreeCash);
        go.GetComponent<RectTransform>().SetParent(this.transform, false);
        go.name = "FreeCash";
    }

    /// <summary>
    /// Writes each key only when it is missing, so saved progress is never reset. First-run values
    /// are 100 gold, 1000 cash, 10 of 10 energy, 0 XP and level 1. "player_score" is not seeded;
    /// PlayerPrefs.GetInt returns 0 for it until it is first written.
    /// </summary>
    private void setDefaultGamePrefs()
    {
        if (!PlayerPrefs.HasKey("hunt"))
        {
            PlayerPrefs.SetInt("hunt", 0);
        }

        if (!PlayerPrefs.HasKey("total_gold"))
        {
            PlayerPrefs.SetInt("total_gold", 100);
        }

        if (!PlayerPrefs.HasKey("total_cash"))
        {
            PlayerPrefs.SetInt("total_cash", 1000);
        }

        if (!PlayerPrefs.HasKey("total_energy"))
        {
            PlayerPrefs.SetInt("total_energy", 10);
        }

        if (!PlayerPrefs.HasKey("curr_energy"))
        {
            PlayerPrefs.SetInt("curr_energy", 10);
        }
        if (!PlayerPrefs.HasKey("curr_xp"))
        {
            PlayerPrefs.SetInt("curr_xp", 0);
        }

        if (!PlayerPrefs.HasKey("curr_lvl"))
        {
            PlayerPrefs.SetInt("curr_lvl", 1);
        }
    }
    /// <summary>
    /// Adds value to the pref chosen by type, then redraws that stat's UI. Passing 0 only refreshes
    /// the display, which is how Start and the buy methods use it.
    /// </summary>
    private void setHeaderUI(string type, int value)
    {
        if (type == "lvl")
        {
            PlayerPrefs.SetInt("curr_lvl", PlayerPrefs.GetInt("curr_lvl") + value);
            currentLvl = PlayerPrefs.GetInt("curr_lvl");
            lvlTxt.text = currentLvl.ToString();
        }
        if (type == "xp")
        {
            PlayerPrefs.SetInt("curr_xp", PlayerPrefs.GetInt("curr_xp") + value);
            currentXp = PlayerPrefs.GetInt("curr_xp");
            nextTargetXp = xpNeeded;
            xpText.text = currentXp.ToString() + "/" + nextTargetXp.ToString();
            xpBar.fillAmount = (float)currentXp / nextTargetXp;
            // Level-up: keeps only the surplus, e.g. 130 xp against a need of 100 stores 30 and
            // raises the level by 1. A surplus that covers the next need raises it again.
            if (currentXp >= nextTargetXp)
            {
                int overFlow = currentXp - nextTargetXp;
                PlayerPrefs.SetInt("curr_xp", overFlow);
                currentXp = PlayerPrefs.GetInt("curr_xp");
                setHeaderUI("lvl", 1);
                // This must follow the "lvl" call: the XML lookup uses the curr_lvl that call has
                // just raised, so xpNeeded becomes the new level's need.
                TextAsset dataLevels = Resources.Load("CustomData/PlayerLevels") as TextAsset;
                readingXmlData(dataLevels.text);
                // Redraws the header with the surplus against the new need.
                setHeaderUI("xp", 0);
            }
        }

        if (type == "gold")
        {
            PlayerPrefs.SetInt("total_gold", PlayerPrefs.GetInt("total_gold") + value);
            goldTxt.text = PlayerPrefs.GetInt("total_gold").ToString();
        }

        if (type == "cash")
        {
            PlayerPrefs.SetInt("total_cash", PlayerPrefs.GetInt("total_cash") + value);
            cashTxt.text = PlayerPrefs.GetInt("total_cash").ToString();
        }

        if (type == "energy")
        {
            PlayerPrefs.SetInt("curr_energy", PlayerPrefs.GetInt("curr_energy") + value);
            currentEnergy = PlayerPrefs.GetInt("curr_energy");
            TotalEnergy = PlayerPrefs.GetInt("total_energy");
            // The fill is the current share of the pref total, for example 7 of 10 energy gives
            // 0.7.
            energyBar.fillAmount = (float)currentEnergy / TotalEnergy;
        }

        if (type == "score")
        {
            PlayerPrefs.SetInt("player_score", PlayerPrefs.GetInt("player_score") + value);
            scoreTxt.text = PlayerPrefs.GetInt("player_score").ToString();
        }
    }
    private void Start()
    {
        if (AdsManager.Instance)
        {
            AdsManager.Instance.ShowBanner();
        }
        // The defaults must exist before the XML read, because the lookup key comes from curr_lvl.
        setDefaultGamePrefs();

        TextAsset dataLevels = Resources.Load("CustomData/PlayerLevels") as TextAsset;
        readingXmlData(dataLevels.text);

        OpenTask(string.Empty);
        setHeaderUI("cash", 0);
        setHeaderUI("gold", 0);
        // XP is refreshed before level, so a stored XP that already covers the need levels up here
        // before the level text is drawn.
        setHeaderUI("xp", 0);
        setHeaderUI("lvl", 0);
        setHeaderUI("score", 0);
        setHeaderUI("energy", 0);

        // The result popup shows only when GameStatus names it and the static showLevelStatsPopup
        // flag is set. The flag is then cleared, so it appears once per scene entry.
        // SetInitialReference opens the menu that sits beneath it.
        if (PlayerPrefs.GetString("GameStatus").Equals("GameUp") && GameConstants.showLevelStatsPopup)
        {
            SetInitialReference();
            GameObject go = Instantiate(GameUp);
            go.name = "GameUp Menu";
            go.transform.SetParent(this.transform, false);
            GameConstants.showLevelStatsPopup = false;
        }
        else if (PlayerPrefs.GetString("GameStatus").Equals("GameOver") && GameConstants.showLevelStatsPopup)
        {
            SetInitialReference();
            GameObject go = Instantiate(GameOver);
            go.name = "GameUp Menu";
            go.transform.SetParent(this.transform, false);
            GameConstants.showLevelStatsPopup = false;
        }
        else if (!PlayerPrefs.HasKey("Level_Completed") || PlayerPrefs.GetString("Level_Completed").Equals("NotSet"))
        {
            PlayerPrefs.SetString("Level_Completed", "NotSet");
            PlayerPrefs.SetString("Level2_Completed", "false");
            OpenMenu("MainMenu");
        }
        else if (!PlayerPrefs.GetString("Level2_Completed").Equals("true"))
        {
            OpenMenu("MainMenu");
            // The tutorial stays hidden once DisableTutorialPopUp has stored its key.
            if (!PlayerPrefs.HasKey("Tutorial_Guide_PopUp"))
            {
                TutorialGuidePopUp.SetActive(true);
            }

        }
        else
        {
            OpenMenu("MainMenu");
        }
        QualitySettings.vSyncCount = 0;
        // levelNo comes from the XML entry for the stored level. The button stays hidden, whatever
        // the level, once "UnlockAll" holds "Secessfull".
        if (levelNo >= 3)
        {
            UnlockAllButton.SetActive(true);
        }
        else
        {
            UnlockAllButton.SetActive(false);
        }
        if (PlayerPrefs.GetString("UnlockAll").Equals("Secessfull"))
        {
            UnlockAllButton.SetActive(false);
        }
    }
    public void DisableTutorialPopUp()
    {
        PlayerPrefs.SetString("Tutorial_Guide_PopUp", "Set");
        TutorialGuidePopUp.SetActive(false);
    }

    /// <summary>
    /// Repeats the start-up menu choice, except that the last branch opens "MissionSelection"
    /// instead of the main menu.
    /// </summary>
    void SetInitialReference()
    {
        if (!PlayerPrefs.HasKey("Level_Completed") || PlayerPrefs.GetString("Level_Completed").Equals("NotSet"))
        {
            PlayerPrefs.SetString("Level_Completed", "NotSet");
            PlayerPrefs.SetString("Level2_Completed", "false");
            OpenMenu("MainMenu");
        }
        else if (!PlayerPrefs.GetString("Level2_Completed").Equals("true"))
        {
            OpenMenu("MainMenu");
            if (!PlayerPrefs.HasKey("Tutorial_Guide_PopUp"))
            {
                TutorialGuidePopUp.SetActive(true);
            }

        }
        else
        {
            OpenMenu("MissionSelection");
        }
    }
    private void OnEnable()
    {
        // The effects are played by UpdateCash and UpdateGold and stopped again when a counter
        // finishes.
        CashEffect.Stop();
        GoldEffect.Stop();
    }
    private void Update()
    {
        // Only one exit dialog is allowed: the key is ignored while a DialogBox or Loading_ object
        // exists.
        if (Input.GetKeyUp(KeyCode.Escape) && !FindObjectOfType<DialogBox>() && !FindObjectOfType<Loading_>())
        {
            GameObject go = Instantiate(popup);
            go.name = "Exit";
            go.GetComponent<RectTransform>().SetParent(this.transform, false);
            go.GetComponent<DialogBox>().SetPopUpDetails("Exit", "Quit", "Yes", "No", "Do you want to exit?", null, null);
            if (AdsManager.Instance)
            {
                AdsManager.Instance.OnExitScreen();
            }
        }

        if (isCounter)
        {
            timerCash += Time.deltaTime;
            timerGold += Time.deltaTime;

            if (isCashUpdated)
            {
                // With a threshold this small, the counter steps by 10 on nearly every frame.
                if (timerCash >= 0.0001f)
                {
                    timerCash = 0f;
                    cashCurrent += 10;
                    cashTxt.color = Color.cyan;
                    cashTxt.text = cashCurrent.ToString();
                }
                // The display can overshoot; the saved total is exact. For example, 1000 plus 25
                // shows 1010, 1020 and 1030, then setHeaderUI adds 25 and the text shows 1025. A
                // negative increment ends after one step, because current is already at or above
                // target.
                if (cashCurrent >= cashTarget)
                {
                    isCashUpdated = false;
                    setHeaderUI("cash", cashValue);
                    cashTxt.color = Color.white;
                    cashTarget = 0;
                    cashValue = 0;
                    CashEffect.Stop();
                }
            }

            if (isGoldUpdated)
            {
                if (timerGold >= 0.0001f)
                {
                    timerGold = 0f;
                    goldCurrent += 10;
                    goldTxt.color = Color.cyan;
                    goldTxt.text = goldCurrent.ToString();
                }
                if (goldCurrent >= goldTarget)
                {
                    isGoldUpdated = false;
                    setHeaderUI("gold", goldValue);
                    goldTxt.color = Color.white;
                    goldTarget = 0;
                    goldValue = 0;
                    GoldEffect.Stop();
                }
            }
        }
        // MoveTowards at 10 units per second takes a panel from 0 to 1 in about 0.1 seconds.
        if (currentAlphaObj && currentAlphaObj.alpha != nextTargetAlpha)
            currentAlphaObj.alpha = Mathf.MoveTowards(currentAlphaObj.alpha, nextTargetAlpha, Time.deltaTime * 10);

        if (preAlphaObj && preAlphaObj.alpha != preTargetAlpha)
            preAlphaObj.alpha = Mathf.MoveTowards(preAlphaObj.alpha, preTargetAlpha, Time.deltaTime * 10);
    }

    /// <summary>
    /// Shows the Tasks entry whose name matches and hides all the others at once, with no fade. An
    /// empty name, as Start passes, hides every entry unless one is named "".
    /// </summary>
    public void OpenTask(string name)
    {
        if (name.Equals("daily_tasks"))
        {
            if (AdsManager.Instance)
            {
                AdsManager.Instance.SetEvent("Daily_Task_Screen");
            }
        }
        else if (name.Equals("achievements"))
        {
            if (AdsManager.Instance)
            {
                AdsManager.Instance.SetEvent("Game_Achevements_Screen");
            }
        }

        foreach (GameObject item in Tasks)
        {
            if (item.name == name)
            {
                CanvasGroup cg = item.GetComponent<CanvasGroup>();
                cg.alpha = 1;
                cg.interactable = true;
                cg.blocksRaycasts = true;
            }
            else
            {
                CanvasGroup cg = item.GetComponent<CanvasGroup>();
                cg.alpha = 0;
                cg.interactable = false;
                cg.blocksRaycasts = false;
            }
        }

    }

    /// <summary>
    /// Sends an analytics event for known screens and swaps the 3D objects. It then marks the named
    /// panel to fade in and take input. Any other panel at full alpha is set to fade out and stops
    /// taking input.
    /// </summary>
    public void OpenMenu(string name)
    {
        if (name.Equals("MainMenu"))
        {
            if (AdsManager.Instance)
            {
                AdsManager.Instance.SetEvent("Home_Screen");
            }
        }
        else if (name.Equals("MissionSelection"))
        {
            if (AdsManager.Instance)
            {
                AdsManager.Instance.SetEvent("MissionSelectionScreen");
            }
        }
        else if (name.Equals("SkinPage"))
        {
            if (AdsManager.Instance)
            {
                AdsManager.Instance.SetEvent("Skin_Screen");
            }
        }
        else if (name.Equals("StorePage"))
        {
            if (AdsManager.Instance)
            {
                AdsManager.Instance.SetEvent("GunStore_Screen");
            }
        }
        else if (name.Equals("Settings"))
        {
            if (AdsManager.Instance)
            {
                AdsManager.Instance.SetEvent("settings_Screen");
            }
        }
        else if (name.Equals("MoreGames"))
        {
            if (AdsManager.Instance)
            {
                AdsManager.Instance.SetEvent("MoreGames_Screen");
            }
        }

        Enable3dObjects(name);
        foreach (GameObject item in Menues)
        {
            if (item.name == name)
            {
                CanvasGroup cg = item.GetComponent<CanvasGroup>();

                currentAlphaObj = cg;
                nextTargetAlpha = 1;

                cg.interactable = true;
                cg.blocksRaycasts = true;
            }
            else
            {
                // Only panels at exactly alpha 1 are caught, and each one overwrites preAlphaObj,
                // so only the last such panel in the array fades out.
                if (item.GetComponent<CanvasGroup>().alpha == 1)
                {
                    CanvasGroup cg = item.GetComponent<CanvasGroup>();

                    preAlphaObj = cg;
                    preTargetAlpha = 0;

                    cg.interactable = false;
                    cg.blocksRaycasts = false;
                }
            }
        }
    }
    public void PrivacyPolicyBtn()
    {
        Application.OpenURL("https://studio.example/");
    }
    private void DisableAll()
    {
        foreach (var item in ObjectsOnCanvas)
        {
            item.SetActive(false);
        }
    }
    /// <summary>
    /// Hides every object in ObjectsOnCanvas, then shows those named for the menu. Menus not listed
    /// in the switch keep "F_k" as the name, so only objects named that reappear.
    /// </summary>
    private void Enable3dObjects(string Menu)
    {
        DisableAll();
        string _name = "F_k";
        switch (Menu)
        {
            case "MainMenu":
                _name = "Girl";
                break;
            case "StorePage":
                _name = "weapons";
                break;
            case "SkinPage":
                _name = "GunSkined";
                break;
        }

        foreach (var item in ObjectsOnCanvas)
        {
            if (item.name.Equals(_name))
            {
                item.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Acts on the first panel in Menues at exactly alpha 1, so a panel that is still fading is
    /// skipped. StorePage goes back to MissionSelection, SkinPage to StorePage, MainMenu opens the
    /// exit dialog, and the other listed panels go to MainMenu.
    /// </summary>
    public void Back()
    {
        foreach (GameObject item in Menues)
        {
            if (item.GetComponent<CanvasGroup>().alpha == 1)
            {
                if (item.name == "MainMenu")
                {
                    // This guard looks for an object named "Exit", the name given to both exit
                    // popups, rather than the DialogBox type used in Update.
                    if (!GameObject.Find("Exit") && !FindObjectOfType<Loading_>())
                    {
                        GameObject go = Instantiate(popup);
                        go.name = "Exit";
                        go.GetComponent<RectTransform>().SetParent(this.transform, false);
                        go.GetComponent<DialogBox>().SetPopUpDetails("Exit", "Quit", "Yes", "No", "Do you want to exit?", null, null);
                        if (AdsManager.Instance)
                        {
                            AdsManager.Instance.OnExitScreen();
                        }
                    }
                    break;
                }
                else if (item.name == "MissionSelection")
                {
                    OpenMenu("MainMenu");
                    break;
                }
                else if (item.name == "Tasks")
                {
                    OpenMenu("MainMenu");
                    break;
                }
                else if (item.name == "StorePage")
                {
                    OpenMenu("MissionSelection");
                    break;
                }
                else if (item.name == "SkinPage")
                {
                    OpenMenu("StorePage");
                    break;
                }
                else if (item.name == "MoreGames")
                {
                    OpenMenu("MainMenu");
                    break;
                }
                else if (item.name == "Settings")
                {
                    OpenMenu("MainMenu");
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Starts an animated count from the saved total; the pref is written only when Update finishes
    /// the count. A new call during a count restarts it from the saved total and replaces the
    /// pending increment.
    /// </summary>
    public void UpdateCash(int inc)
    {
        isCounter = true;
        cashCurrent = PlayerPrefs.GetInt("total_cash");
        cashTarget = PlayerPrefs.GetInt("total_cash") + inc;
        isCashUpdated = true;
        cashValue = inc;
        // VFX
        CashEffect.Play();
    }
    public void UpdateGold(int inc)
    {
        isCounter = true;
        goldCurrent = PlayerPrefs.GetInt("total_gold");
        goldTarget = PlayerPrefs.GetInt("total_gold") + inc;
        goldValue = inc;
        isGoldUpdated = true;
        GoldEffect.Play();
    }
    public void UpdateEnergy(int inc)
    {
        setHeaderUI("energy", inc);
    }
    public void UpdateXP(int inc)
    {
        setHeaderUI("xp", inc);
    }
    public void UpdateLevel(int inc)
    {
        // The text shows the increment, not the new level: UpdateLevel(1) shows "Level 1 Up".
        callback.text = "Level " + inc + " Up";
        setHeaderUI("lvl", inc);
    }
    public void UpdateScore(int inc)
    {
        setHeaderUI("score", inc);
    }
    /// <summary>
    /// Deducts at once, with no counter animation. A cost equal to the total succeeds and leaves 0;
    /// on false the pref is left as it was.
    /// </summary>
    public bool buyFromCash(int cost)
    {
        if (cost <= PlayerPrefs.GetInt("total_cash"))
        {
            PlayerPrefs.SetInt("total_cash", PlayerPrefs.GetInt("total_cash") - cost);
            setHeaderUI("cash", 0);
            return true;
        }
        else
        {
            return false;
        }

    }
    /// <summary>
    /// Same rule as buyFromCash, applied to the gold total.
    /// </summary>
    public bool buyFromGold(int cost)
    {
        if (cost <= PlayerPrefs.GetInt("total_gold"))
        {
            PlayerPrefs.SetInt("total_gold", PlayerPrefs.GetInt("total_gold") - cost);
            setHeaderUI("gold", 0);
            return true;
        }
        else
        {
            return false;
        }
    }
}
