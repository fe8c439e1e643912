/*
 * Static game state that the scripts share: the 2D/3D flag, the pause flag, the current level
 * number, mouse sensitivities and the persistent music object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Config
{
    public static GameObject backgroundMusic;
    private static bool IS_3D = false;

    public static float sensitivityX = 1f;
    public static float sensitivityY = 1f;

    public static int currentScene {
        get {
            return current;
        }
    }
    public static bool isPause {
        get {
            return pause;
        }
    }

    public static bool is3D {
        get {
            return IS_3D;
        }
    }

    public static int level {
        get {
            return current;
        }
    }

    public static void ChangeDimension()
    {
        IS_3D = !IS_3D;
    }

    /// <summary>
    /// Stores the requested level and frees the cursor, then loads the scene at build index 1
    /// whatever the level. The loaded scene can read the level back through currentScene or level.
    /// </summary>
    public static void NextLevel(int level) {
        Config.current = level;
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        SceneManager.LoadSceneAsync(1);
    }

    public static void SetSoundVolume(float volume) {
        // Needs backgroundMusic to have been set by BackgroundMusicController and to carry an
        // AudioSource.
        backgroundMusic.GetComponent<AudioSource>().volume = volume;
    }

    private static int current = 0;
    private static bool pause = false;

    public static void Pause() {
        Config.pause = true;
    }

    public static void Play() {
        Config.pause = false;
    }
}
