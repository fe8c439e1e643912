using UnityEngine;

public class Collectable : MonoBehaviour {
    public float speed = 1;
    // Start is called before the first frame update
    void Start() {
        
    }

    // Update is called once per frame
    void Update() {
        
        // Spins about the local y axis at 90 degrees per second times speed, independent of frame
        // rate.
        Vector3 rotate = new Vector3(0, 90, 0) * Time.deltaTime * speed;
        transform.Rotate(rotate);
    }
}
