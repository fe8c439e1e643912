/*
 * A door that accepts the player's held object only when it is the configured key. It then plays
 * its opening sound, removes the held object and loads the configured level once the sound has
 * finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DoorController : Interactive
{
    public GameObject key;
    public int level;
    AudioSource doorOpenAudio;
    // Start is called before the first frame update
    void Start()
    {
        doorOpenAudio = GetComponent<AudioSource>();
    }

    public override bool interactive(GameObject player, GameObject holder) {
        if(holder == null || !holder.Equals(key)) {
            return false;
        }
        doorOpenAudio.Play();
        player.GetComponent<PlayerController_anim>().Remove();
        StartCoroutine("SwitchScene");
        return true;
    }

    /// <summary>
    /// Checks once per frame, so the scene switch waits until the door sound has stopped.
    /// </summary>
    IEnumerator SwitchScene() {
        while (true) {
            if (!doorOpenAudio.isPlaying) {
                Config.NextLevel(level);
                break;
            }
            yield return 0;
        }
    }
}
