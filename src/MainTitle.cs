/*
 * Shows a title either as plain text or as a clickable button, keeping both versions' labels the
 * same. Awake finds each object's child named "Text" and the button component, and starts in the
 * plain-text state. ActiveNormal and ActiveButton switch which of the two objects is active.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class MainTitle : MonoBehaviour {

    public GameObject NormalObj;
    public GameObject ButtonObj;


    private Button myButton;

    private Text NormalText;
    private Text ButtonText;

    void Awake()
    {
        // Both objects need a direct child named "Text" holding a Text component.
        NormalText = NormalObj.transform.FindChild("Text").GetComponent<Text>();
        ButtonText = ButtonObj.transform.FindChild("Text").GetComponent<Text>();
        myButton = ButtonObj.transform.GetComponent<Button>();

        ActiveNormal();
    }

    /// <summary>
    /// Writes to both labels, so switching between the states keeps the same text.
    /// </summary>
    public void SetText(string _text)
    {
        NormalText.text = _text;
        ButtonText.text = _text;
    }

    public void ActiveNormal()
    {
        NormalObj.SetActive(true);
        ButtonObj.SetActive(false);
    }

    public void ActiveButton()
    {
        NormalObj.SetActive(false);
        ButtonObj.SetActive(true);
    }


    public void AddListener(UnityAction act)
    {
        // Earlier listeners are removed first, so only the latest action runs on click.
        myButton.onClick.RemoveAllListeners();
        myButton.onClick.AddListener(act);
    }
}
