/*
 * Plays a highlight clip when the pointer enters this UI element and a select clip when it is
 * pressed, through two AudioSources that Start adds.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonAudio : MonoBehaviour, IPointerEnterHandler, IPointerDownHandler
{
    [Range(0, 1)]
    public float highlightVolume = 1;
    [Range(0, 1)]
    public float selectVolume = 1;
    public AudioClip setHighlight;
    public AudioClip setSelect;
    private AudioSource highlight;
    private AudioSource select;

    void Start()
    {
        // Using two sources lets a press sound start without cutting off a highlight sound that is
        // still playing. Volumes are copied once here, so later changes to highlightVolume or
        // selectVolume have no effect.
        highlight = gameObject.AddComponent<AudioSource>();
        highlight.clip = setHighlight;
        highlight.loop = false;
        highlight.volume = highlightVolume;

        select = gameObject.AddComponent<AudioSource>();
        select.clip = setSelect;
        select.loop = false;
        select.volume = selectVolume;
    }

    public void OnPointerDown(PointerEventData eventData) {
        if (select.clip != null) {
            select.Play();
        }
    }

    public void OnPointerEnter(PointerEventData eventData) {
        if (highlight.clip != null) {
            highlight.Play();
        }
    }
}
