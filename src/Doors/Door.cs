/*
 * Shows the door's day number in its label at the set alignment, and tints the inner door sprite
 * as the inner door turns.
 */
using UnityEngine;
using UnityEngine.UI;

public class Door : MonoBehaviour
{
    public enum POS {LeftTop , RightTop, LeftBottom, rightBottom};
    public TextAnchor pos;
    public int day;
    public Text txt;
    public Color color;
    public Color colorRotated;
    public GameObject innerDoor;
    


    void Start () {
        txt.text = day.ToString();
        txt.alignment = pos;
    }
     
    void Update () {
        if(innerDoor.transform.localRotation.y != 0) {
            // The blend amount is the absolute y of the rotation quaternion, so no turn stays
            // white and a 90 degree turn gives about 0.71 of color.
            colorRotated = Color.Lerp(Color.white, color, Mathf.Abs(innerDoor.transform.localRotation.y));
            innerDoor.GetComponent<SpriteRenderer>().color = colorRotated;
        }
    }
    
    
}
