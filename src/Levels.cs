/*
 * Fills one level button from LevelManger.ins. The button's own name is its 1-based level number,
 * which picks its unlock flag, its star count and, on click, the scene to load. Only unlocked
 * levels are made clickable, and stars are shown on every level except the current one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using SIS;

public class Levels : MonoBehaviour
{

    public bool Unlock;
    public Button btn;
    public Text LevelNo;
    public GameObject[] Stars;
    public GameObject CurrentLevel;
    public GameObject LockIcon;

    public Image LevelImage;
    public Image[] selectableImages;
    // Use this for initialization

    private void Start()
    {
        Time.timeScale = 1f;

        // Relies on LevelManger.ins already being set.
        if (LevelManger.ins.zigzag)
        {
            InitializeLevel();
        }
        if (LevelManger.ins.icons)
        {
            InitializeIcons();
        }
    }

    public void InitializeIcons()
    {
        LevelNo.text = gameObject.name;
        int index = int.Parse(gameObject.name);

        btn.image.sprite = LevelManger.ins.icon[index - 1];

        int StarsToShow = LevelManger.ins.Stars[index - 1];
        Unlock = LevelManger.ins.Levels[index - 1];
        if (Unlock == true)
        {
            LockIcon.SetActive(false);
            btn.interactable = true;
            LevelNo.gameObject.SetActive(true);

        }

        if (LevelManger.ins.currentLevel == index)
        {
            CurrentLevel.SetActive(true);
        }
        if (LevelManger.ins.currentLevel != index)
        {


            // StarsToShow must not exceed the length of Stars.
            for (int i = 0; i < StarsToShow; i++)
            {
                Stars[i].SetActive(true);
            }
        }


    }

    public void Play()
    {
        int index = int.Parse(gameObject.name);
        if (!DBManager.isPurchased("no_ads"))
            AdsSequence.instance.ShowInterstitialAds(3);

        // LevelManger.LevelCompleted reads Complete back to know which level was played and which
        // one to unlock.
        PlayerPrefs.SetInt("CurrentLevel", index);
        PlayerPrefs.SetInt("Complete", index);

        LevelManger.ins.LoadingPanel.SetActive(true);
        SceneManager.LoadScene(LevelManger.ins.SceneName[index - 1]);
    }

    public void InitializeLevel()
    {
        LevelNo.text = gameObject.name;
        int index = int.Parse(gameObject.name);

        int StarsToShow = LevelManger.ins.Stars[index - 1];
        Unlock = LevelManger.ins.Levels[index - 1];

        if (Unlock == true)
        {

            LockIcon.SetActive(false);
            btn.interactable = true;
            LevelNo.gameObject.SetActive(true);

        }

        if (LevelManger.ins.currentLevel == index)
        {
            CurrentLevel.SetActive(true);
        }
        if (LevelManger.ins.currentLevel != index)
        {


            for (int i = 0; i < StarsToShow; i++)
            {
                Stars[i].SetActive(true);
                // Each star shown adds one to LevelManger.p, which LevelCompleted checks on every
                // fifth level.
                if (Stars[i].activeSelf == true)
                {
                    LevelManger.ins.StarCounter();
                }
            }

        }

        int levelimageindex;
        // The parent object's name is read as a 1-based index into selectableImages.
        int.TryParse(LevelImage.transform.parent.name, out levelimageindex);
        LevelImage.sprite = selectableImages[levelimageindex - 1].sprite;

    }


}
