using UnityEngine;

public class CheckBackground : MonoBehaviour
{
    public GameObject objPrefabInstantSource;
    GameObject musicInstant;
    // Start is called before the first frame update
    void Start()
    {
        musicInstant = GameObject.FindGameObjectWithTag("Sound");
        // Reuse a music object tagged Sound if one survived from an earlier scene; create one only
        // when none exists.
        if (musicInstant == null) {
            musicInstant = Instantiate(objPrefabInstantSource);
        }
        print(musicInstant);
    }
}
