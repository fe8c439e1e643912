using UnityEngine;

public class Listener3D : MonoBehaviour
{
    public GameObject showObj;
    // Update is called once per frame
    void Update()
    {
        // Waits for 3D mode, then shows the object ShowIn2D hid and removes this helper.
        if (Config.is3D) {
            showObj.SetActive(true);
            Destroy(gameObject);
        }
    }
}
