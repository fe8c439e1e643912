using UnityEngine;

public class ShowMessage : MonoBehaviour {
    public GameObject show;
    // Start is called before the first frame update
    void Start() {
        show.SetActive(false);
    }
    /// <summary>
    /// Any trigger entering or leaving toggles the message, whatever collider it is.
    /// </summary>
    void OnTriggerEnter() {
        show.SetActive(true);
    }
    void OnTriggerExit() {
        show.SetActive(false);
    }
}
