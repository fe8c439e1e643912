/*
 * Base class for objects the player can use. interactive returns whether the use was accepted.
 */
using UnityEngine;

public abstract class Interactive : MonoBehaviour
{
    public abstract bool interactive(GameObject player, GameObject holder);
}
