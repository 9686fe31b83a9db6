/*
 * Holds references to a popup's title, content and two labelled buttons, plays the show-popup
 * sound on Awake, and can resize its height.
 */
using UnityEngine;
using UnityEngine.UI;

public class Popup : MonoBehaviour
{
    [Header("View")]
    public Text txtTitle;
    public Text txtContent;
    [Header("1")]
    public Text txt1Button;
    public Button btn1;
    [Header("2")]
    public Text txt2Button;
    public Button btn2;

    void Awake()
    {
        MonoSingleton<AudioManager>.Instance.PlayAudio(AudioName.ShowPopup);
    }

    public void SetHeight(float newHeight)
    {
        // Keeps the current width and replaces only the sizeDelta height.
        gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(gameObject.GetComponent<RectTransform>().sizeDelta.x, newHeight);
    }
}
