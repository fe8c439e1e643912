/*
 * A TextMeshPro label used as a back button: hovering tints the text blue, leaving turns it white
 * again, and a click turns it white and hides the assigned close object.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;
public class BackButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    public GameObject close;


    TextMeshProUGUI tmpUGUI;
    AsyncOperation ao;

    private void Start()
    {
        tmpUGUI = GetComponent<TextMeshProUGUI>();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        tmpUGUI.color = new Color(.145f, .3333f, .8627f);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        tmpUGUI.color = new Color(1, 1, 1);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // The tint is reset here so the label is white, not blue, when its panel is shown again.
        tmpUGUI.color = new Color(1, 1, 1);
        close.SetActive(false);
    }
}
