/*
 * A TextMeshPro label that tints blue on hover and white on exit, and on click passes its
 * Inspector-set level to Config.NextLevel.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;
public class PlayButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    public int level;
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
        Config.NextLevel(level);
    }
}
