/*
 * Records whether a trigger overlap is in progress, either with checkObject or, when that is null,
 * with any collider. Callers poll CheckCollide and can clear the flag with Reset. With no
 * checkObject, any exit clears the flag even if another collider is still inside.
 */
using UnityEngine;

public class CheckCollider : MonoBehaviour {
    public GameObject checkObject;
    private bool isCollide;
    void OnTriggerEnter(Collider other) {
        if(checkObject == null) {
            isCollide = true;
            return;
        }
        if (other.gameObject.Equals(checkObject)) {
            isCollide = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if(checkObject == null) {
            isCollide = false;
            return;
        }
        if (other.gameObject.Equals(checkObject)) {
            isCollide = false;
        }
    }

    public void Reset() {
        this.isCollide = false;
    }

    public bool CheckCollide() {
        return this.isCollide;
    }

}
