/*
 * Hides the assigned close object when this element receives a pointer click.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class Back : MonoBehaviour, IPointerClickHandler//控制鼠标点击
{
    public GameObject close;

    public void OnPointerClick(PointerEventData eventData)
    {
        close.SetActive(false);
    }
}
