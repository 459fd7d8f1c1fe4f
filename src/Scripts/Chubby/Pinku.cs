/*
 * Sets up a walking enemy. At Start it counts itself on stage, applies its facing, and swaps in
 * the sprite and animator for its colour. When two of them facing the same way touch, one is held
 * still for two seconds. On death it updates the kill counters, notifies every object tagged
 * PinkuMom, and turns its body upside down.
 */
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Pinku : MonoBehaviour
{
    [Header("Level Editor")]
    [Header("=============================================")]
    public PINKU_COLOR color = PINKU_COLOR.Pink;
    public Character.FacingDirections initialFaceinDir;

    [Header("=============================================")]
    public Character character;
    public Health health;

    public SpriteRenderer spriteRenderer;
    public Sprite sprite_pink;
    public Sprite sprite_orange;
    public Sprite sprite_blue;
    public Sprite sprite_purple;

    public RuntimeAnimatorController ani_pink;
    public RuntimeAnimatorController ani_orange;
    public RuntimeAnimatorController ani_purple;


    public enum PINKU_COLOR { Orange, Pink, Purple, Blue }

    protected CharacterHorizontalMovement _characterHorizontalMovement;

    public bool isWaiting;

    public LayerMask TargetLayerMask;

    void Start()
    {
        // Every Pinku adds one to the shared on-stage count, and onDeath adds one to enemyKilled.
        MISGameManager.enemyOnStage++;
        health.OnDeath = onDeath;
        _characterHorizontalMovement = GetComponent<CharacterHorizontalMovement>();
        character.InitialFacingDirection = initialFaceinDir;
        ChangeTexture();
    }

    /// <summary>
    /// Runs in the editor when a field changes: facing Right sets flipX, and any other direction
    /// clears it.
    /// </summary>
    void OnValidate()
    {
        if (initialFaceinDir == Character.FacingDirections.Right)
        {
            spriteRenderer.flipX = true;
        }
        else
        {
            spriteRenderer.flipX = false;
        }
        character.InitialFacingDirection = initialFaceinDir;
    }

    /// <summary>
    /// Blue matches no branch, so a Blue enemy keeps the sprite and animator it already has.
    /// </summary>
    void ChangeTexture()
    {
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        Animator animator = GetComponent<Animator>();
        if (color == PINKU_COLOR.Orange)
        {
            sr.sprite = sprite_orange;
            animator.runtimeAnimatorController = ani_orange;

        }
        else if (color == PINKU_COLOR.Pink)
        {
            sr.sprite = sprite_pink;
            animator.runtimeAnimatorController = ani_pink;

        }
        else if (color == PINKU_COLOR.Purple)
        {
            sr.sprite = sprite_purple;
            animator.runtimeAnimatorController = ani_purple;
        }
    }

    public virtual void OnTriggerStay2D(Collider2D collider)
    {
        Colliding(collider);
    }

    public virtual void OnTriggerEnter2D(Collider2D collider)
    {
        Colliding(collider);
    }

    /// <summary>
    /// Contacts are ignored while this component is inactive, when the other object is outside
    /// TargetLayerMask, or when it has no Pinku.
    /// </summary>
    protected virtual void Colliding(Collider2D collider)
    {
        if (!isActiveAndEnabled)
        {
            return;
        }

        if (!MMLayers.LayerInLayerMask(collider.gameObject.layer, TargetLayerMask))
        {
            return;
        }

        if (collider.GetComponent<Pinku>() == null)
        {
            return;
        }

        Pinku pinku = collider.GetComponent<Pinku>();

        // The other one starts waiting only when neither is waiting and both share the same flipX.
        // Both objects receive the trigger, so whichever handles it first stops the other; the
        // second call then finds one waiting and does nothing.
        if (isWaiting == false && pinku.isWaiting == false)
        {
            if (pinku.spriteRenderer.flipX == this.spriteRenderer.flipX)
            {
                pinku.StartWaiting();
            }
        }
    }

    public void StartWaiting()
    {
        // isWaiting is set before the coroutine starts, so further contacts during the two seconds
        // are skipped.
        isWaiting = true;
        StartCoroutine(WaitSequence());
    }

    IEnumerator WaitSequence()
    {
        // Horizontal movement is forbidden for two seconds, then allowed again, and the waiting
        // flag is cleared.
        _characterHorizontalMovement.MovementForbidden = true;
        yield return new WaitForSeconds(2f);
        _characterHorizontalMovement.MovementForbidden = false;
        isWaiting = false;
    }

    void onDeath()
    {
        Chubby.I.lastKilledEnemy = this.gameObject;
        MISGameManager.enemyKilled++;
        // A kill counts toward slideKills only if the player is sliding at this moment.
        if (Chubby.I.isSliding)
        {
            Chubby.slideKills++;
        }

        // Each PinkuMom decides for itself, by distance, whether this death angers it.
        GameObject[] moms = GameObject.FindGameObjectsWithTag("PinkuMom");

        foreach (GameObject mom in moms)
        {
            mom.GetComponent<PinkuMom>().CheckPinku(this);
        }

        // The body is turned upside down, stretched to twice its width, and raised by 0.4 units.
        spriteRenderer.flipY = true;
        this.gameObject.transform.localScale = new Vector3(2, 1, 1);
        var pos = transform.position;
        pos.y += 0.4f;
        transform.position = pos;
    }
}
