/*
 * Keeps one music object alive across scene loads, registered in Config.backgroundMusic, and moves
 * it onto the main camera every physics step.
 */
using UnityEngine;

public class BackgroundMusicController : MonoBehaviour
{
    void Awake() {
        DontDestroyOnLoad(gameObject);
        if(Config.backgroundMusic == null) {
            Config.backgroundMusic = gameObject;
        }
        else {
            Destroy(gameObject);
        }
    }

    void FixedUpdate()
    {
        transform.position = Camera.main.transform.position;
    }
}
