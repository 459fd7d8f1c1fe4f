using UnityEngine;
using UnityEngine.UI;

public class VersionText : MonoBehaviour
{
    public static VersionText I;
    protected Text _text;

	// Use this for initialization
	void Start()
	{
        // Assigned in Start, so it is still unset while other objects run Awake; the text shows
        // the build version in uppercase.
        I = this;
        _text = GetComponent<Text>();
        _text.text = Application.version.ToUpper();
    }

    public void Show() {
        _text.gameObject.SetActive(true);
    }

    public void Hide() {
        _text.gameObject.SetActive(false);
    }

    public void Toggle() {
        if(_text.gameObject.activeInHierarchy) {
            Hide();
        } else {
            Show();
        }
    }

}
