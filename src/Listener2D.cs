using UnityEngine;

public class Listener2D : MonoBehaviour
{
    public GameObject showObj;
    // Update is called once per frame
    void Update()
    {
        // Waits for 2D mode, then shows the object ShowIn3D hid and removes this helper.
        if (!Config.is3D) {
            showObj.SetActive(true);
            Destroy(gameObject);
        }
    }
}
