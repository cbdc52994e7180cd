/*
 * Shows an ad through GBNHZshow on a repeating countdown while the menu state is Game or Pause. A
 * coroutine ticks once a second and lowers a timer; the timer is reset to adsTimer when the game
 * starts and after each ad. With damage gating on, the player controller's damage event records
 * the time of the last hit, and the ad waits until ten seconds have passed since then. Reloading
 * the game re-hooks the damage listener and restarts the countdown, and stopping the game halts
 * it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Invector;

#pragma warning disable 0618

public class AdsControl : MonoBehaviour
{
    Coroutine adsCoroutine;
    float lastDamage;
    public static float lastFreeModeAds;

    public MenuManager menuManager;

    [Range(60, 240)]
    public float adsTimer = 150;

    private YieldInstruction yiAds;
    private float timer = 150;

    [SerializeField, Header("Использовать рекламу с условием по последнему урону")]
    bool useLastDamageAds = true;

    void Awake()
    {
        // One cached one-second wait is reused for every tick.
        yiAds = new WaitForSeconds(1);
        SetTimer();


        if (menuManager)
        {
            menuManager.startGameAction += SetTimer;
        }
    }

    private void SetTimer()
    {
        // The timer is reset before the restart, so the new coroutine counts a full adsTimer
        // ticks, which is 150 at the default.
        timer = adsTimer;
        StopAds();
        adsCoroutine = StartCoroutine(CheckAds());
    }

    void Start()
    {
        if (MenuManager.Instance)
        {
            MenuManager.Instance.startGameAction += CheckDamageForPlayer;
            MenuManager.Instance.stopGameAction += StopAds;
        }

        if (vGameController.instance)
        {
            vGameController.instance.OnReloadGame.AddListener(CheckDamageForPlayer);
        }
    }

    void StopAds()
    {
        if (adsCoroutine != null)
        {
            StopCoroutine(adsCoroutine);
            adsCoroutine = null;
        }
    }
    void CheckDamageForPlayer()
    {
        if (vGameController.instance)
        {
            // The listener is removed before it is added, so repeated starts and reloads do not
            // hook ReceiveDamage twice.
            vGameController.instance.currentController.onReceiveDamage.RemoveListener(ReceiveDamage);
            vGameController.instance.currentController.onReceiveDamage.AddListener(ReceiveDamage);

            StopAds();

            StopAds();
            // The countdown restarts here without resetting timer, so it carries on from its
            // current value.
            adsCoroutine = StartCoroutine(CheckAds());
        }

    }

    private void ReceiveDamage(vDamage damage)
    {
        // Real time is used, so the ten-second window is not affected by Time.timeScale.
        lastDamage = Time.realtimeSinceStartup;
    }

    IEnumerator CheckAds()
    {
        while (true)
        {
            yield return yiAds;
            if (MenuManager.Instance.state == MenuState.Game || MenuManager.Instance.state == MenuState.Pause)
            {
                // While damage blocks the ad, timer keeps going below zero, and the ad shows on
                // the first tick after the 10 seconds pass. Without the damage condition the ad
                // shows as soon as the timer runs out.
                timer -= 1;
                if (timer <= 0)
                {
                    var currentTime = Time.realtimeSinceStartup;
                    // For example, a hit at 100 s blocks the ad until real time passes 110 s. With
                    // useLastDamageAds off, only the timer matters.
                    if (!useLastDamageAds || lastDamage + 10 < currentTime)
                    {
                        timer = adsTimer;

                        GBNHZshow.Instance.Show("missiontrigger1");
                    }
                }
            }
        }
    }

    void OnPlayerDeath()
    {
        LANRIDORFlurry.Instance.pSetEventStr("Death");
        GBNHZshow.Instance.Show("lose");
    }
}
