/*
 * Keeps level progress, the stars for each level, unlock flags and a high score in one instance
 * that survives scene loads, and writes them as JSON to LevelData.dat under the persistent data
 * path. On Awake it can spawn one button per level into one of two parents, then loads the save or
 * creates it. Level buttons read Stars, Levels and currentLevel from here and report the stars
 * they show through StarCounter. Finishing a level unlocks the next entry of Levels, saves and
 * reloads the active scene, and an in-app purchase can unlock every level.
 */
using System.Text;
using System.Linq;
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Xml.Serialization;
using SIS;

public class LevelManger : MonoBehaviour
{

    /// <summary>
    /// The first instance; later copies refresh it and destroy themselves in MakeSingleton.
    /// </summary>
    public static LevelManger ins;

    LevelData data;
    public int TotalLevels;

    public Transform parentFirst, parentSecond;
    public GameObject IconPrefab;

    [HideInInspector]
    public int[] Stars;
    [HideInInspector]
    public int highScore;
    [HideInInspector]
    public bool[] Levels;
    [HideInInspector]
    public bool IsGameStartedFirstTime;
    [HideInInspector]
    public int currentLevel;
    [HideInInspector]
    public int currentHighScore;

    private int _levelComplete;
    public bool zigzag;
    public bool icons;
    public Sprite[] icon;

    public GameObject LessStarPanel;
    private bool lessStarCheck;

    public UnityEvent SuccessEvent;

    public string[] SceneName;
    public GameObject LoadingPanel;
    public GameObject OneTimeInstructionPanel;

    /// <summary>
    /// Sum of the stars shown on level buttons other than the current one. StarCounter counts it
    /// up, it is zeroed when a later copy arrives, and LevelCompleted compares it against a
    /// threshold on every fifth level.
    /// </summary>
    public int p;

    void Awake()
    {
        MakeSingleton();
        if (zigzag)
            InitializeLevel();

        if (icons)
            InitializeIcon();
        InitializVariables();

        // LevelCompleted sets this flag when too few stars were earned, so after the reload the
        // next Awake raises SuccessEvent once and then clears it.
        if (PlayerPrefs.GetInt("lessStartCheck") == 1)
        {
            Debug.Log(SceneManager.GetActiveScene().name);
            SuccessEvent.Invoke();
            PlayerPrefs.SetInt("lessStartCheck", 0);
        }
        // Once InstructionPanelFinish has stored 1, the one-time panel is hidden on every later
        // load.
        if (PlayerPrefs.GetInt("instruction") == 1) {
            OneTimeInstructionPanel.SetActive (false);
        }
    }


    public void InstructionPanelFinish(int i) {
        PlayerPrefs.SetInt ("instruction", i);
    }

    void MakeSingleton()
    {
        if (ins != null)
        {
            // The kept instance reads the saved progress again and recounts its stars from this
            // load's buttons, so currentLevel and p follow the levels finished since.
            ins.p = 0;
            ins.InitializVariables();
            Destroy(gameObject);
        }
        else
        {
            ins = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    void Start()
    {

    }

    GameObject mIcon;
    /// <summary>
    /// Each button is named with its 1-based level number, which the Levels component parses to
    /// find its entries in Stars, Levels and SceneName.
    /// </summary>
    public void InitializeLevel()
    {
        for (int i = 1; i <= TotalLevels; i++)
        {
            mIcon = Instantiate(IconPrefab);
            mIcon.transform.SetParent(parentSecond);
            mIcon.transform.localScale = new Vector3(0.7f, 1f, 1f);
            mIcon.name = i.ToString();
        }
    }

    public void InitializeIcon()
    {
        for (int i = 1; i <= TotalLevels; i++)
        {
            GameObject instance = Instantiate(IconPrefab);
            instance.transform.SetParent(parentFirst);
            instance.transform.localScale = new Vector3(0.7f, 1f, 1f);
            instance.name = i.ToString();
        }
    }

    /// <summary>
    /// If no save could be read, data stays null and a fresh state is built with only level 1
    /// unlocked, then saved and loaded back; otherwise the arrays come from the save.
    /// </summary>
    public void InitializVariables()
    {
        Load();
        if (data != null)
            IsGameStartedFirstTime = data.getIsGameStartedFirstTime();
        else
            IsGameStartedFirstTime = true;

        if (IsGameStartedFirstTime)
        {
            Stars = new int[TotalLevels];
            for (int i = 1; i < Levels.Length; i++)
            {
                Stars[i] = 0;
            }

            highScore = 0;
            IsGameStartedFirstTime = false;

            Levels = new bool[TotalLevels];

            Levels[0] = true;
            for (int i = 1; i < Levels.Length; i++)
                Levels[i] = false;

            data = new LevelData();
            data.setStars(Stars);
            data.setHighScore(highScore);
            data.setLevels(Levels);
            data.setIsGameStartedFirstTime(IsGameStartedFirstTime);

            Save();
            Load();
        }
        else
        {
            // A save from before TotalLevels grew is lengthened to it; the new levels start locked.
            Stars = data.getStars();
            highScore = data.getHighScore();
            Levels = data.getLevels();
            Array.Resize(ref Stars, Math.Max(Stars.Length, TotalLevels));
            Array.Resize(ref Levels, Math.Max(Levels.Length, TotalLevels));
            IsGameStartedFirstTime = data.getIsGameStartedFirstTime();

        }

        // currentLevel ends as the 1-based number of the last unlocked entry; for example, Levels
        // {true, true, false} gives 2.
        for (int i = 0; i < Levels.Length; i++)
        {
            if (Levels[i] == true)
            {
                currentLevel = i + 1;
            }
        }

    }
    internal void StarCounter()
    {
        p++;
    }

    /// <summary>
    /// File.Create truncates any old file, and when data is null an empty file is left. Exceptions
    /// are caught silently, so a failed write leaves the in-memory state as it was.
    /// </summary>
    public void Save()
    {
        FileStream fs = null;
        try
        {

            fs = File.Create(Application.persistentDataPath + "/LevelData.dat");

            if (data != null)
            {
                data.setStars(Stars);
                data.setHighScore(highScore);
                data.setLevels(Levels);
                data.setIsGameStartedFirstTime(IsGameStartedFirstTime);

                byte[] bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(data));
                fs.Write(bytes, 0, bytes.Length);
            }

        }
        catch (Exception e)
        {

        }
        finally
        {

            if (fs != null)
                fs.Close();
        }
    }


    /// <summary>
    /// A missing or unreadable file is caught silently and leaves data at its previous value, which
    /// is null on a fresh instance.
    /// </summary>
    public void Load()
    {
        FileStream fs = null;
        try
        {
            fs = File.Open(Application.persistentDataPath + "/LevelData.dat", FileMode.Open);
            StreamReader reader = new StreamReader(fs, Encoding.UTF8);
            data = JsonUtility.FromJson<LevelData>(reader.ReadToEnd());
        }
        catch (Exception e)
        {

        }
        finally
        {
            if (fs != null)
                fs.Close();
        }
    }

    /// <summary>
    /// Shows an interstitial ad first unless the no_ads product was bought.
    /// </summary>
    public void MainMenu()
    {
        if (!SIS.DBManager.isPurchased("no_ads"))
        {
            AdsSequence.instance.ShowInterstitialAds(1);
        }
        SceneManager.LoadScene("IAP");
    }

    /// <summary>
    /// Builds the same first-run state as InitializVariables but saves IsGameStartedFirstTime as
    /// true, then reloads the scene so the buttons redraw.
    /// </summary>
    public void Reset()
    {
        Stars = new int[TotalLevels];
        for (int i = 0; i < TotalLevels; i++)
        {
            Stars[i] = 0;
        }

        highScore = 0;
        IsGameStartedFirstTime = true;

        Levels = new bool[TotalLevels];

        Levels[0] = true;
        for (int i = 1; i < Levels.Length; i++)
            Levels[i] = false;

        data = new LevelData();
        data.setStars(Stars);
        data.setHighScore(highScore);
        data.setLevels(Levels);
        data.setIsGameStartedFirstTime(IsGameStartedFirstTime);

        for (int i = 0; i < Levels.Length; i++)
        {
            if (Levels[i] == true)
            {
                currentLevel = i + 1;
            }
        }

        Save();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    void Caution()
    {
        LessStarPanel.SetActive(true);
    }
	
    /// <summary>
    /// Complete holds the 1-based level last started from a button, so Levels[it] is the next level
    /// and Stars[it - 1] is the one just played. When currentLevel is a multiple of 5, the next
    /// level opens only if p + star reaches currentLevel × 2.4. At level 10 the bar is 24, so p of
    /// 20 plus 3 stars falls short: the stars are recorded and the flag for SuccessEvent is set,
    /// but nothing is unlocked.
    /// </summary>
    public void LevelCompleted(int star)
    {
        if (currentLevel % 5 == 0)
        {
            if (p + star < currentLevel * 2.4f)
            {
                PlayerPrefs.SetInt("lessStartCheck", 1);
                int getLevelIndex = PlayerPrefs.GetInt("Complete");
                Stars[getLevelIndex - 1] = star;
                Save();
                Debug.Log("level here");
            }
            else
            {
                Debug.Log("more stars");
                // On the last level nothing is recorded.
                if (currentLevel < TotalLevels)
                {
                    int getLevelIndex = PlayerPrefs.GetInt("Complete");
                    this.Levels[getLevelIndex] = true;
                    Stars[getLevelIndex - 1] = star;
                    Save();
                }
            }
        }
        else
        {
            if (currentLevel < TotalLevels)
            {

                int getLevelIndex = PlayerPrefs.GetInt("Complete");
                this.Levels[getLevelIndex] = true;
                Stars[getLevelIndex - 1] = star;
                Save();
                Debug.Log("Runnig");
            }
        }

        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Unlike LevelCompleted, this uses currentLevel, the highest unlocked level, instead of the
    /// level that was started, and applies no star threshold.
    /// </summary>
    public void Completed(int star)
    {

        if (currentLevel < TotalLevels)
        {
            print(currentLevel);

            this.Levels[currentLevel] = true;
            Stars[currentLevel - 1] = star;
            Save();
        }

        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

	
    public void UnlockAllLevels()
    {
        IAPManager.PurchaseProduct("unlock_all_levels");
    }


    /// <summary>
    /// The handlers are added each time the object is enabled.
    /// </summary>
    private void OnEnable()
    {
        IAPManager.purchaseSucceededEvent += PurchaseSuccess;
        IAPManager.purchaseFailedEvent += PurchaseFailed;
    }

    public void PurchaseFailed(string error)
    {
        Debug.Log(error);
    }

    public void PurchaseSuccess(string id)
    {
        Debug.Log("puchase success");
        // Contains matches any product id that includes this text.
        if (id.Contains("unlock_all_levels"))
            OnSuccess();
    }

    private void OnSuccess()
    {
        for (int i = 0; i < Levels.Length; i++)
            Levels[i] = true;

        Save();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}

/// <summary>
/// Serializable holder for the JSON save. The setters store the given arrays themselves, so
/// LevelManger's arrays and data share the same array objects.
/// </summary>
[Serializable]
class LevelData
{
    [SerializeField]
    int[] Stars;
    [SerializeField]
    int highScore;
    [SerializeField]
    bool[] Levels;
    [SerializeField]
    bool IsGameStartedFirstTime;

    public LevelData()
    {
    }

    public void setStars(int[] star)
    {
        Stars = star;
    }

    public int[] getStars()
    {
        return Stars;
    }

    public void setHighScore(int highscore)
    {
        highScore = highscore;
    }

    public int getHighScore()
    {
        return highScore;
    }
    public void setLevels(bool[] levels)
    {
        this.Levels = levels;
    }

    public bool[] getLevels()
    {
        return this.Levels;
    }

    public void setIsGameStartedFirstTime(bool isGameStartedFirstTime)
    {
        IsGameStartedFirstTime = isGameStartedFirstTime;
    }

    public bool getIsGameStartedFirstTime()
    {
        return IsGameStartedFirstTime;
    }



}
