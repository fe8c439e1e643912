/*
 * Empty MonoBehaviour that adds no fields or behaviour.
 */
using UnityEngine;

public class MySlider : MonoBehaviour
{
}
