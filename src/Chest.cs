/*
 * A chest moves from CLOSE to OPENS, then to FULL or EMPTY, and back to CLOSE through CloseChest.
 * OpenChest plays a sound and runs OpenAnimation. That coroutine triggers the animator or turns
 * the lid by hand, then starts ViewBonus, which gets a prize from ChestsController and lifts it
 * out. Picking up the prize (Gold or HealthPotion) calls TakeFromChest, which empties the chest.
 * The map mark shows only while the chest is closed, and the sparkle plays only while a prize
 * waits.
 */
using System.Collections;
using UnityEngine;

public class Chest : MonoBehaviour 
{
    /// <summary>
    /// Total lid travel, in the same units that angle accumulates, when there is no animator.
    /// </summary>
    [Range(30f, 90f)]
    public float chestLidAngle = 60f;
    public Transform chestLid;
    [HideInInspector]
    public ChestState state;
    public ChestType type;
    public GameObject MapMark;

    YieldInstruction yi = new WaitForFixedUpdate();
    Animator chestAnimator;
    float angle = 0;//use with chestLidAngle to understand finish of chest lid rotate
    Vector3 startChestLidEuler;//start rotate of chest lid
    /// <summary>
    /// Rotation applied per unit of angle. Each step turns the lid by this vector times dx.
    /// </summary>
    public Vector3 chestLidEuler;
    Transform selfTransform;
    bool hasPrize = false;
    ParticleSystem sparkle;

    void Awake () 
    {
        sparkle = GetComponentInChildren<ParticleSystem>();
        if (sparkle)
        {
            sparkle.Stop(true);
        }

        selfTransform = transform;
        chestAnimator = GetComponentInChildren<Animator>();
        if (chestLid)
        {
            startChestLidEuler = chestLid.eulerAngles;
        }

        SetMapMark(true);
	}

    void SetMapMark(bool isVisible)
    {
        if (MapMark)
        {
            MapMark.SetActive(isVisible);
            if (isVisible)
            {
                // The mark sits 5 units below the minimap height, or at 40 when there is no
                // minimap controller.
                MapMark.transform.localPosition = new Vector3(0, MinimapController.Instance ? MinimapController.Instance.MapHeight - 5 : 40, 0);
            }
        }
    }

    public void OpenChest()
    {
        // Calls made while the chest is opening, full or empty are ignored.
        if (state == ChestState.CLOSE)
        {
            if (SoundManager.Instance)
            {
                SoundManager.Instance.PlaySound(SoundType.CHEST);
            }
            StartCoroutine(OpenAnimation());
        }
    }

    public void CloseChest()
    {
        state = ChestState.CLOSE;
        if (chestAnimator)
        {
            chestAnimator.SetTrigger("close");
        }
        else if (chestLid)
        {
            // Without an animator or a lid, only the state fields are reset.
            chestLid.eulerAngles = startChestLidEuler;
        }
        angle = 0;
        hasPrize = false;

        if (sparkle)
        {
            sparkle.Stop(true);
        }

        SetMapMark(true);
    }

    public void TakeFromChest()
    {
        // OPENS is accepted too, so a prize taken before the lid finishes still empties the chest.
        if (state == ChestState.FULL || state == ChestState.OPENS)
        {
            if (sparkle)
            {
                sparkle.Stop(true);
            }

            state = ChestState.EMPTY;
            SetMapMark(false);
        }
    }

    IEnumerator OpenAnimation()
    {
        float dx = 0;
        state = ChestState.OPENS;
        if (chestAnimator)
        {
            chestAnimator.SetTrigger("open");
        }
        else
        {
            // The lid turns 50 units per second in fixed steps and needs chestLid when there is no
            // animator. Example: a limit of 60 takes about 1.2 s. The last step can overshoot the
            // limit.
            while (angle < chestLidAngle)
            {
                yield return yi;
                dx = 50 * Time.fixedDeltaTime;
                angle += dx;

                chestLid.Rotate(chestLidEuler * dx);
            }
        }
        // StartCoroutine runs ViewBonus up to its first yield, so CreateChestPrize has already run
        // and hasPrize is set before the next line reads it. With an animator, the prize appears
        // at once without waiting for the animation.
        StartCoroutine(ViewBonus());
        state = hasPrize ? ChestState.FULL : ChestState.EMPTY;

        if (sparkle && hasPrize)
        {
            sparkle.Play(true);
        }

        SetMapMark(false);
    }

    IEnumerator ViewBonus()
    {
        Transform bonus = ChestsController.Instance.CreateChestPrize(this);
        {            
            hasPrize = (bonus != null);
            if (hasPrize)
            {
                bonus.position = selfTransform.position + selfTransform.up * 0.25f + selfTransform.forward * 0.35f;
                Vector3 endPos = bonus.position + selfTransform.up + selfTransform.forward*0.5f;

                // Each fixed step covers 2*dt of the remaining distance, so the prize eases out.
                // It stops within about 0.32 units (squared distance 0.1), or as soon as the prize
                // object is destroyed.
                do
                {
                    yield return yi;
                    if (bonus == null)
                    {
                        break;
                    }
                    bonus.position = Vector3.Lerp(bonus.position, endPos, 2 * Time.fixedDeltaTime);                
                } while ((bonus.position - endPos).sqrMagnitude > 0.1f);
            }
        }
    }
}
