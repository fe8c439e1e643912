/*
 * Hides this object while in 2D and leaves a new Listener3D object behind, which shows it again
 * once Config returns to 3D.
 */
using UnityEngine;

public class ShowIn3D : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        if(!Config.is3D) {
            GameObject listener3D = new GameObject("listener3D");
            listener3D.AddComponent<Listener3D>().showObj = gameObject;
            gameObject.SetActive(false);
        }
    }
}
