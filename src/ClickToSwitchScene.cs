/*
 * Clicking this UI element passes targetScene to Config.NextLevel as the next level number.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ClickToSwitchScene : MonoBehaviour, IPointerClickHandler
{
    public int targetScene;   
    public void OnPointerClick(PointerEventData eventData) {
        Config.NextLevel(targetScene);
    }
}
