/*
 * Plain holder for the object the player carries; null means empty-handed.
 */
using UnityEngine;
public class Player
{
    public GameObject holder;
}
