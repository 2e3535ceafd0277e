/*
 * At Start, attaches a click listener to this object's Button that loads the scene named in
 * SceneName.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneToLoad : MonoBehaviour
{
    Button thisButton;
    public string SceneName;
    void Start()
    {
        thisButton = GetComponent<Button>();
        thisButton.onClick.AddListener(()=>OnButtonClick());
    }

    void OnButtonClick()
    {
        SceneManager.LoadScene(SceneName);
    }
}
