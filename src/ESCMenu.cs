/*
 * Toggles a pause menu with Escape and handles its buttons. Opening pauses through Config and, in
 * 3D mode, shows and frees the cursor; Back undoes both. Quit, return to scene 0 and restart all
 * resume play before leaving, and restart reloads Config.currentScene through Config.NextLevel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class ESCMenu : MonoBehaviour
{
    public GameObject MenuArea;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!MenuArea.activeSelf)
            {
                Open();
            }
            else
            {
                Back();
            }
        }
    }

    void Open()
    {
        if (Config.is3D)
        {
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
        }

        Config.Pause();

        MenuArea.SetActive(true);
    }

    public void Back()
    {
        if (Config.is3D)
        {
            Cursor.visible = false;
            Cursor.lockState = CursorLockMode.Locked;
        }

        Config.Play();

        MenuArea.SetActive(false);
    }

    public void ExitGame()
    {
        // Back runs first so that the pause state and the cursor are restored before the quit.
        Back();

        Application.Quit();
    }

    public void BackToMenu()
    {
        // Unlike Back, this does not hide or relock the cursor.
        Config.Play();

        MenuArea.SetActive(false);

        SceneManager.LoadScene(0);
    }

    public void ReStart()
    {
        Config.Play();

        MenuArea.SetActive(false);

        Config.NextLevel(Config.currentScene);
    }
}
