/*
 * Holds game-wide state in one object that survives scene loads: the pro flag and leaderboard id,
 * the chosen chapter and mission, the high score, purchase flags, and map and mission unlocks, all
 * stored in PlayerPrefs. Awake makes the first instance the shared one, picks the leaderboard id
 * and starts Game Center sign-in. OnEnable hooks the in-app purchase events one second later; a
 * successful purchase or restore maps the product id to an index, stores a flag and reloads the
 * main menu. Reset refreshes the menu's loading and normal objects and its high-score label on
 * Start and whenever the main menu scene loads. The mission tables are looked up by chapterNumber
 * and missionNumber, so callers set those first.
 */
using UnityEngine;
using System.Collections;

public class Controller : MonoBehaviour
{
    private static Controller sharedInstance;

    public bool isProVersion;
    public string freeGCId = "com.soldabex.goat.madness.simulator.leaderboard";
    public string proGCId = "proid";
    public string unlimitedDynamiteId = "unlimited_dynamite";
    public string unlimitedTimeId = "unlimited_time";
    /// <summary>
    /// leaderboardId is static, so every Awake sets it, including that of a copy that is then
    /// destroyed.
    /// </summary>
    [HideInInspector]
    public static string leaderboardId;

    public string androidProPackageName;
    public string iosProAppleId;

    public UILabel scoreLabel;
    public GameObject loadingTexture;
    public GameObject normal;

    [HideInInspector]
    public int chapterNumber;
    [HideInInspector]
    public int missionNumber;
    [HideInInspector]
    public bool isMissions;

    [HideInInspector]
    public string lastScene;

    /// <summary>
    /// These are PlayerPrefs key names; the unlock checks test only whether a key exists, not the
    /// value stored under it.
    /// </summary>
    private string map1Key = "asdlaskda";
    private string map2Key = "23asda";
    private string map3Key = "qwe;lkadlakslk";
    /// <summary>
    /// Prefix for mission unlock keys, which append the mission and chapter numbers and then the
    /// hash code of that string.
    /// </summary>
    private string missionsKey = "eqwkclskkkl";

    void Awake()
    {
        if (sharedInstance == null)
        {
            sharedInstance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
        if (isProVersion == true)
        {
            leaderboardId = proGCId;
        }
        else
        {
            leaderboardId = freeGCId;
        }
        StartCoroutine(Authenticate());
    }

    void Start()
    {
        Reset();
    }

    void OnEnable()
    {
        // Handlers are attached one second after enabling, so purchase events raised before then
        // are not handled here.
        StartCoroutine(SetupInAppIds());
    }

    void OnDisable()
    {
        // Removing a delegate that was never added leaves it unchanged, so this runs the same even
        // if SetupInAppIds has not attached anything yet.
        KTInApp.SharedController().KTPurchaseSuccessful -= PurchaseSuccessful;
        KTInApp.SharedController().KTPurchaseFailed -= PurchaseFailed;
        KTInApp.SharedController().KTRestorePurchaseSuccessful -= RestoreSuccessful;
        KTInApp.SharedController().KTRestorePurchaseFailed -= RestoreFailed;
    }

    IEnumerator SetupInAppIds()
    {
        yield return new WaitForSeconds(1.0f);
        KTInApp.SharedController().KTPurchaseSuccessful += PurchaseSuccessful;
        KTInApp.SharedController().KTPurchaseFailed += PurchaseFailed;
        KTInApp.SharedController().KTRestorePurchaseSuccessful += RestoreSuccessful;
        KTInApp.SharedController().KTRestorePurchaseFailed += RestoreFailed;
    }

    void OnLevelWasLoaded(int level)
    {
        if (Application.loadedLevelName == "MainMenuScene")
        {
            Reset();
        }
    }

    void PurchaseSuccessful(string productId)
    {
        print("purchase success of " + productId);
        CompletePurchase(ProductIndex(productId));
    }

    void PurchaseFailed(string error)
    {
        print("purchase failed with error " + error);
    }

    void RestoreFailed(string error)
    {
        print("restore failed with error " + error);
    }

    void RestoreSuccessful(string productId)
    {
        print("restore success of " + productId);
        CompletePurchase(ProductIndex(productId));
    }

    /// <summary>
    /// Maps a product id to the index CompletePurchase understands: 1 for unlimited dynamite, 2 for
    /// unlimited time, and 0 for any other id, which stores no flag.
    /// </summary>
    int ProductIndex(string productId)
    {
        if (productId == unlimitedDynamiteId)
        {
            return 1;
        }
        else if (productId == unlimitedTimeId)
        {
            return 2;
        }
        return 0;
    }

    IEnumerator Authenticate()
    {
        yield return new WaitForSeconds(0.2f);
        KTGameCenter.SharedCenter().Authenticate();
    }

    public void Reset()
    {
        // Menu objects from an earlier load are destroyed with their scene and then compare equal
        // to null, so they are found again by name; a null loadingTexture triggers the lookup of
        // both objects.
        if(this.loadingTexture == null)
        {
            loadingTexture = GameObject.Find("Loading");
            normal = GameObject.Find("Normal");
        }
        loadingTexture.SetActive(false);
        normal.SetActive(true);
        if (this.scoreLabel == null)
        {
            scoreLabel = GameObject.Find("ScoreLabel").GetComponent<UILabel>();
        }
        // PlayerPrefs.GetInt returns 0 when no score is stored, so a new install shows "High
        // Score: 0".
        scoreLabel.text = "High Score: " + GetScore().ToString();
    }
        
    public static Controller SharedController()
    {
        return sharedInstance;
    }

    public void PurchaseUnlimitedDynamite()
    {
        KTInApp.SharedController().PurchaseProduct(unlimitedDynamiteId);
    }

    public void PurchaseUnlimitedTime()
    {
        KTInApp.SharedController().PurchaseProduct(unlimitedTimeId);
    }

    public void RestorePurchases()
    {
        KTInApp.SharedController().RestorePurchases();
    }

    public int GetScore()
    {
        return PlayerPrefs.GetInt("HighestScore");
    }

    public bool SetScore(int score)
    {
        // Only a strictly higher score is saved, and the return value tells the caller whether a
        // new record was set; with 120 stored, SetScore(120) returns false and SetScore(121) saves
        // and returns true.
        if (score > GetScore())
        {
            PlayerPrefs.SetInt("HighestScore", score);
            PlayerPrefs.Save();

            return true;
        }
        return false;
    }

    public void StartGamePlay(int level)
    {
        // Remembers the scene being left, then loads "GamePlayScene" plus the level number, e.g.
        // level 2 loads GamePlayScene2.
        lastScene = Application.loadedLevelName;
        loadingTexture.SetActive(true);
        normal.SetActive(false);
        Application.LoadLevel("GamePlayScene" + level);
    }

    private void CompletePurchase(int index)
    {
        if (index == 1)
        {
            // IsUnlimitedDynamitePurchased later checks only that this key exists, not the stored
            // text.
            PlayerPrefs.SetString("DM", "true"); //dynamite
        }
        else if (index == 2)
        {
            PlayerPrefs.SetString("TM", "true"); //time
        }
        PlayerPrefs.Save();

        // Reloading the main menu also runs Reset through OnLevelWasLoaded; in any other scene
        // nothing is reloaded.
        if (Application.loadedLevelName == "MainMenuScene")
        {
            Application.LoadLevel(Application.loadedLevelName);
        }
    }

    public bool IsUnlimitedTimePurchased()
    {
        // The presence of the TM key is the whole test, so any stored value, even "false", counts
        // as purchased.
        if (PlayerPrefs.HasKey("TM"))
        {
            return true;
        }
        return false;
    }

    public bool IsUnlimitedDynamitePurchased()
    {
        if (PlayerPrefs.HasKey("DM"))
        {
            return true;
        }
        return false;
    }

    public bool IsMapUnlocked(int mapNumber)
    {
        string key = string.Empty;
        // Only map numbers 1, 2 and 3 select one of the map keys.
        if (mapNumber == 1)
        {
            key = map1Key;
        }
        else if (mapNumber == 2)
        {
            key = map2Key;
        }
        else if (mapNumber == 3)
        {
            key = map3Key;
        }

        if (PlayerPrefs.HasKey(key))
        {
            return true;
        }
        return false;
    }

    public void UnlockMap(int mapNumber)
    {
        string key = string.Empty;
        if (mapNumber == 1)
        {
            key = map1Key;
        }
        else if (mapNumber == 2)
        {
            key = map2Key;
        }
        else if (mapNumber == 3)
        {
            key = map3Key;
        }
        
        // The stored text is built from the key but not read back; IsMapUnlocked checks only
        // HasKey.
        PlayerPrefs.SetString(key, "adsdsadsad" + key + "sadlqwelksa");
        PlayerPrefs.Save();
    }

    public bool IsMissionUnlocked(int missionNumber)
    {
        // Mission 1 counts as unlocked in every chapter without any stored key.
        if (missionNumber == 1)
        {
            return true;
        }

        string key = missionsKey + missionNumber.ToString () + chapterNumber.ToString ();
        // The string's own hash code is appended; for mission 3 of chapter 2 the base is
        // missionsKey + "32" followed by its hash. UnlockMission builds the key the same way, so
        // both methods must stay in step.
        key += key.GetHashCode();
        if (PlayerPrefs.HasKey(key))
        {
            return true;
        }
        return false;
    }

    public void UnlockMission(int missionNumber)
    {
        string key = missionsKey + missionNumber.ToString() + chapterNumber.ToString();
        key += key.GetHashCode();

        // The key is built exactly as in IsMissionUnlocked; the value stored under it is not read.
        PlayerPrefs.SetString(key, "sadaslk" + key + string.Empty + key.GetHashCode());
        PlayerPrefs.Save();
    }

    public int GetMissionCount()
    {
        int count = 0;
        // Target count for the current chapterNumber and missionNumber, e.g. chapter 3, mission 5
        // gives 25; any pair outside chapters 1 to 3 and missions 1 to 6 gives 0.
        if (chapterNumber == 1)
        {
            switch (missionNumber)
            {
                case 1: 
                    count = 10;
                    break;
                case 2: 
                    count = 5;
                    break;
                case 3: 
                    count = 10;
                    break;
                case 4: 
                    count = 15;
                    break;
                case 5: 
                    count = 2;
                    break;
                case 6: 
                    count = 1;
                    break;
            }
        }
        else if (chapterNumber == 2)
        {
            switch (missionNumber)
            {
                case 1: 
                    count = 10;
                    break;
                case 2: 
                    count = 10;
                    break;
                case 3: 
                    count = 10;
                    break;
                case 4: 
                    count = 15;
                    break;
                case 5: 
                    count = 2;
                    break;
                case 6: 
                    count = 1;
                    break;
            }
        }
        else if (chapterNumber == 3)
        {
            switch (missionNumber)
            {
                case 1: 
                    count = 5;
                    break;
                case 2: 
                    count = 10;
                    break;
                case 3: 
                    count = 10;
                    break;
                case 4: 
                    count = 7;
                    break;
                case 5: 
                    count = 25;
                    break;
                case 6: 
                    count = 1;
                    break;
            }
        }

        return count;
    }

    public string GetMissionName()
    {
        string name = string.Empty;
        // Matches GetMissionCount by the same chapter and mission numbers, e.g. chapter 3, mission
        // 5 is 25 Chickens; unmatched pairs return an empty name.
        if (chapterNumber == 1)
        {
            switch (missionNumber)
            {
                case 1: 
                    name = "Sheep";
                    break;
                case 2: 
                    name = "Horses";
                    break;
                case 3: 
                    name = "Hunters";
                    break;
                case 4: 
                    name = "Chickens";
                    break;
                case 5: 
                    name = "Boxes";
                    break;
                case 6: 
                    name = "Wolf";
                    break;
            }
        }
        else if (chapterNumber == 2)
        {
            switch (missionNumber)
            {
                case 1: 
                    name = "Red Barrels";
                    break;
                case 2: 
                    name = "Crates";
                    break;
                case 3: 
                    name = "Hunters";
                    break;
                case 4: 
                    name = "Chickens";
                    break;
                case 5: 
                    name = "Boxes";
                    break;
                case 6: 
                    name = "Wolf";
                    break;
            }
        }
        else if (chapterNumber == 3)
        {
            switch (missionNumber)
            {
                case 1: 
                    name = "Helicopters";
                    break;
                case 2: 
                    name = "Horses";
                    break;
                case 3: 
                    name = "Hunters";
                    break;
                case 4: 
                    name = "Women";
                    break;
                case 5: 
                    name = "Chickens";
                    break;
                case 6: 
                    name = "Wolf";
                    break;
            }
        }
        return name;
    }

    public int GetMissionTime()
    {
        // Every mission gets 180, whatever the chapter or mission.
        return 180;
    }

    public float iOSVersion
    {
        get
        {
            float version;
            // The major version is parsed, e.g. "iPhone OS 10.3" gives 10.
            string osVersion = SystemInfo.operatingSystem.Replace("iPhone OS ", string.Empty);
            // Only the text before the first dot is parsed; -1 is returned when that text is not a
            // number, such as an operating system string without the iPhone prefix.
            if (!float.TryParse(osVersion.Split('.')[0], out version))
            {
                version = -1;
            }

            return version;
        }
    }
}
