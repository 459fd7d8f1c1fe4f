/*
 * One heart icon in the health display. ChangeStatus hides the image while the heart is Locked.
 * Only when the status actually changes does it play a short blink between the full and empty
 * sprites that ends on the sprite for the new status.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public enum HeartStatus { Locked, Empty, Active }

public class HeartContainer : MonoBehaviour
{
    public Image image;
    public HeartStatus status;
    public Sprite sprite_active;
    public Sprite sprite_blink;
    public Sprite sprite_empty;

	// Use this for initialization
	void Start ()
    {
    }
    
    public void ChangeStatus(HeartStatus newStatus, bool instant = false) {
        image.enabled = (newStatus != HeartStatus.Locked);
        // Setting the same status again does nothing, so a running blink is not restarted.
        if(status != newStatus) {
            status = newStatus;
            // Locked only hides the image and keeps the current sprite.
            if(status == HeartStatus.Empty) {
                StartCoroutine(BlinkEmpty());
            } else if(status == HeartStatus.Active) {
                // instant applies to Active only; Empty always blinks.
                if(instant) {
                    image.sprite = sprite_active;
                } else {
                    StartCoroutine(BlinkActive());
                }
            }
        }
    }

    /// <summary>
    /// Five sprite frames 0.08 s apart, about 0.32 s in all, ending on the empty sprite.
    /// </summary>
    private IEnumerator BlinkEmpty () {
        image.sprite = sprite_empty;
        yield return new WaitForSeconds(0.08f);
        image.sprite = sprite_active;
        yield return new WaitForSeconds(0.08f);
        image.sprite = sprite_empty;
        yield return new WaitForSeconds(0.08f);
        image.sprite = sprite_active;
        yield return new WaitForSeconds(0.08f);
        image.sprite = sprite_empty;
    }

    private IEnumerator BlinkActive () {
        image.sprite = sprite_active;
        yield return new WaitForSeconds(0.08f);
        image.sprite = sprite_empty;
        yield return new WaitForSeconds(0.08f);
        image.sprite = sprite_active;
        yield return new WaitForSeconds(0.08f);
        image.sprite = sprite_empty;
        yield return new WaitForSeconds(0.08f);
        image.sprite = sprite_active;
    }
}
