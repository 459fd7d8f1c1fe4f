/*
 * Button target that opens the url field with Application.OpenURL.
 */
using UnityEngine;

public class URLOpener : MonoBehaviour
{

    public string url;

    public void Open() {
        Application.OpenURL(url);
    }
}
