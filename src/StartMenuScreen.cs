/*
 * Start-menu controller: Start loads saved globals and then shows the username, while the public
 * handlers switch scenes or quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class StartMenuScreen : MonoBehaviour
{
    private TextMeshProUGUI usernameText;

    void Start()
    {
        usernameText = GameObject.Find("Text_Username").GetComponent<TextMeshProUGUI>();
        // Load runs before username is read so the label shows the loaded value.
        GlobalVariablesManager.Load();
        usernameText.text = GlobalVariablesManager.username;
    }

    public void PlayButtonClick()
    {
        SceneManager.LoadScene("scene_levels");
    }

    public void TutorialButtonClick()
    {
        SceneManager.LoadScene("scene_intro");
    }

    public void QuitButtonClick()
    {
        Application.Quit();
    }

    /// <summary>
    /// Awake runs before Start, so single-touch input applies from scene load.
    /// </summary>
    void Awake()
    {
        //Disables multi-touch
        Input.multiTouchEnabled = false;
    }
}
