/*
 * Hides this object while in 3D and leaves a new Listener2D object behind, which shows it again
 * once Config returns to 2D.
 */
using UnityEngine;

public class ShowIn2D : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        if(Config.is3D) {
            GameObject listener2D = new GameObject("listener2D");
            listener2D.AddComponent<Listener2D>().showObj = gameObject;
            gameObject.SetActive(false);
        }
    }
}
