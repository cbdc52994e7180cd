/*
 * Connects the hero character to the shops, save data, interface and game controller. Start looks
 * up the characteristics and weapon shops, subscribes to their change events and applies the saved
 * levels and weapon. It then waits for the game controller and hooks its reload event. Both a menu
 * game start and a reload run SetStartPosition, which moves the current hero to the spawn point,
 * re-registers death handling, restarts the warning-sound loop and reapplies stats. Polling
 * coroutines keep the health and stamina bars and the attack button in step, and death hides the
 * game panel and shows the lose panel one second later.
 */
using Invector;
using Invector.CharacterController;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class PlayerController : MonoBehaviour
{
    public static PlayerController Instance { get; private set; }
    /// <summary>
    /// Returns null while no hero controller is assigned, so callers must check the result.
    /// </summary>
    public Transform PlayerTransform
    {
        get
        {
            if (personController)
                return personController.transform;
            return null;
        }
    }

    public vThirdPersonController personController;
    public GameIntreface gameInterface;
    public ShopControllerNew ShopController;
    public PlayerStatManager playerStatManager;
    public vGameController gameController;
    public MinimapController minimapCtrl;
    [HideInInspector]
    public vMeleeManager meleeManager;

    private WeaponShop weaponShop;
    private CharacteristicsShop characteristicsShop;

    /// <summary>
    /// Cached wait objects reused by the coroutines: 0.5 s for the bar refresh, 1 s for start
    /// delays, polling and the attack-button check, and 5 s for the warning sounds.
    /// </summary>
    private YieldInstruction yiCheck = new WaitForSeconds(0.5f);
    private YieldInstruction yiPause = new WaitForSeconds(1f);
    private YieldInstruction yiHealth = new WaitForSeconds(5f);

    /// <summary>
    /// Buffers that weaponShop.GetWeaponStats fills by ref, which are then handed to the stat
    /// manager; they start empty.
    /// </summary>
    private float[] tempDamages = new float[0];
    private float[] tempEndurance = new float[0];

    /// <summary>
    /// Handle to the running CheckStamina loop, so SetStamina and StopStaminaChecking can stop it;
    /// soundCoroutine does the same for CheckHealthAndStamina.
    /// </summary>
    private Coroutine checkCoroutine;
    private Coroutine soundCoroutine;

    // ДЕЙСТВИЯ
    public Action playerDeadAction;
    public Action startRoundAction;
    public Action stopRoundAction;

    // AWAKE
    private void Awake()
    {
        // A second instance destroys its own GameObject, so Instance keeps pointing at the first
        // one.
        if (Instance != null)
            Destroy(gameObject);
        else
            Instance = this;
    }

    // START
    void Start()
    {
        if (ShopController != null)
        {
            // A shop missing from the dictionary leaves its field null, and SetPlayerStats or
            // SetWeaponAndStats then does nothing.
            if (ShopController.shopsDictionary.ContainsKey(ShopType.CHARACTERISTICS))
            {
                characteristicsShop = (CharacteristicsShop)ShopController.shopsDictionary[ShopType.CHARACTERISTICS];
                characteristicsShop.ChangeItemNameAction += SetPlayerStats;

                // Applies the saved levels once at start; later purchases arrive through
                // ChangeItemNameAction with the characteristic key.
                SetPlayerStats("HEALTH");
                SetPlayerStats("ENDURANCE");
            }

            if (ShopController.shopsDictionary.ContainsKey(ShopType.WEAPON))
            {
                weaponShop = (WeaponShop)ShopController.shopsDictionary[ShopType.WEAPON];
                weaponShop.ChangeItemAction += SetWeaponAndStats;

                if (SaveManager.Instance != null)
                    SetWeaponAndStats(SaveManager.Instance.saveCell.CURRENT_WEAPON);
            }
        }

        if (personController == null && vThirdPersonController.instance != null)
            personController = vThirdPersonController.instance;

        if (minimapCtrl)
            ChangeHeroController.Instance.GetPersonControllerAction += minimapCtrl.SetPlayerTransform;

        // The reload hooks are added in a coroutine because the game controller may not exist yet.
        StartCoroutine(CheckGameController());

        if (MenuManager.Instance != null)
        {
            MenuManager.Instance.startGameAction += SetStartPosition;
            MenuManager.Instance.stopGameAction += StopStaminaChecking;
            MenuManager.Instance.stopGameAction += DeactivateAutofocus;
        }

        if (gameInterface != null)
            StartCoroutine(CheckHealth());

    }

    void SetStartPosition()
    {
        if (gameController)
        {
            // Takes the game controller's current hero, because the hero can be swapped or
            // respawned between rounds.
            personController = gameController.currentController;
            personController.transform.position = gameController.spawnPoint.position;
            personController.transform.rotation = gameController.spawnPoint.rotation;

            // Removing the listener before adding it keeps PlayerDead registered once, even though
            // this method runs on every start and every reload.
            personController.onDead.RemoveListener(PlayerDead);
            personController.onDead.AddListener(PlayerDead);

            if (soundCoroutine != null)
            {
                StopCoroutine(soundCoroutine);
                soundCoroutine = null;
            }

            soundCoroutine = StartCoroutine(CheckHealthAndStamina());

            SetPlayerStats("HEALTH");
            SetPlayerStats("ENDURANCE");
            SetStamina();
            SetStatManager(personController);

            if (startRoundAction != null)
                startRoundAction();

            if (minimapCtrl)
                minimapCtrl.SetPlayerTransform(personController);
        }
    }

    // IENUMERATOR
    IEnumerator CheckGameController()
    {
        if (gameController == null)
        {
            // Polls once per second until vGameController.instance appears; the reload listeners
            // are added only after that.
            while (vGameController.instance == null)
                yield return yiPause;

            gameController = vGameController.instance;
        }

        // On reload these run in the order they were added: stats, stamina loop, game panel, then
        // SetStartPosition.
        gameController.OnReloadGame.AddListener(ReloadGameSetStats);
        gameController.OnReloadGame.AddListener(SetStamina);
        gameController.OnReloadGame.AddListener(SetGameInterface);
        gameController.OnReloadGame.AddListener(SetStartPosition);
    }

    // СОБЫТИЯ
    void StopStaminaChecking()
    {
        if (checkCoroutine != null)
        {
            StopCoroutine(checkCoroutine);
            checkCoroutine = null;
        }
    }

    void SetStamina()
    {
        // Stopping the old loop first keeps at most one CheckStamina loop running.
        StopStaminaChecking();
        checkCoroutine = StartCoroutine(CheckStamina());
    }

    void PlayerDead(GameObject obj)
    {
        if (playerDeadAction != null)
            playerDeadAction();

        if (gameInterface)
            gameInterface.SetGamePanel(false);

        // The lose panel appears a second later, while the sound and the death events fire at
        // once.
        StartCoroutine(DeathAndViewLosePanel());

        if (SoundManager.Instance)
            SoundManager.Instance.PlayOneShotSound(SoundType.DEATH);

        if (LANRIDORFlurry.Instance)
            LANRIDORFlurry.Instance.pSetEventStr("Death");

        if (GBNHZshow.Instance)
            GBNHZshow.Instance.Show("lose");

        DeactivateAutofocus();
    }

    IEnumerator DeathAndViewLosePanel()
    {
        yield return yiPause;

        if (gameInterface != null && gameInterface.LosePanel)
            gameInterface.LosePanel.SetLosePanel(
                SaveManager.Instance.saveCell.HEALTH_POTIONS, MoneyController.Instance.Money);

        if (MenuManager.Instance)
            MenuManager.Instance.SetMenuState(MenuState.WinLose);
    }

    void DeactivateAutofocus()
    {
        if (gameController.currentController != null)
            gameController.currentController.GetComponent<vLockOn>().StopLockOnForcibly();
    
    }

    void SetStatManager(vThirdPersonController tpc)
    {
        if (tpc != null)
        {
            // Searches the hero's children here, whereas SetPlayerStats and SetWeaponAndStats look
            // only on the hero object itself.
            playerStatManager = tpc.GetComponentInChildren<PlayerStatManager>();

            if (playerStatManager != null && SaveManager.Instance != null)
                SetWeaponAndStats(SaveManager.Instance.saveCell.CURRENT_WEAPON);
        }
    }

    void ReloadGameSetStats()
    {
        playerStatManager =
                gameController.currentController.GetComponentInChildren<PlayerStatManager>();

        if (playerStatManager != null && SaveManager.Instance != null)
        {
        }
    }

    void SetGameInterface()
    {
        if (gameInterface)
        {
            gameInterface.SetGamePanel(true);

            if (gameInterface.FocusButton)
                gameInterface.FocusButton.gameObject.SetActive(false);
        }
    }

    // МЕТОДЫ
    void SetPlayerStats(string characteristicName)
    {
        // Level 0 uses baseValue and level n uses values[n - 1], so HEALTH level 3 reads
        // values[2]. An unknown name, a missing shop or a missing save manager does nothing.
        if (characteristicsShop != null && SaveManager.Instance != null && characteristicsShop.charaDict.ContainsKey(characteristicName))
        {
            if (!playerStatManager && personController)
                playerStatManager = personController.GetComponent<PlayerStatManager>();

            int charaLvl = 0;

            switch (characteristicName)
            {
                case ("HEALTH"):
                    charaLvl = SaveManager.Instance.saveCell.HEALTH;

                    if (playerStatManager)
                        playerStatManager.SetHealth(
                            charaLvl > 0 ? characteristicsShop.charaDict[characteristicName].values[charaLvl - 1]
                            : characteristicsShop.charaDict[characteristicName].baseValue);
                    break;

                case ("ENDURANCE"):
                    charaLvl = SaveManager.Instance.saveCell.ENDURANCE;

                    if (playerStatManager)
                        playerStatManager.SetStamina(charaLvl > 0
                            ? characteristicsShop.charaDict[characteristicName].values[charaLvl - 1]
                            : characteristicsShop.charaDict[characteristicName].baseValue);

                    // Recovery grows by one unit per endurance level, so level 4 gives 14.
                    if (personController)
                        personController.staminaRecoveryinUnits = 10f + charaLvl;
                    break;
            }
        }
    }

    void SetWeaponAndStats(int newWeaponID)
    {
        // Continues only when the shop fills the buffers for this ID. The damage bonus follows the
        // same level rule and stays 0 without the characteristics shop.
        if (weaponShop != null && weaponShop.GetWeaponStats(newWeaponID, ref tempDamages, ref tempEndurance))
        {
            float curDamageBonus = 0;
            if (characteristicsShop != null && SaveManager.Instance != null && characteristicsShop.charaDict.ContainsKey("DAMAGE"))
            {
                if (SaveManager.Instance.saveCell.DAMAGE > 0)
                    curDamageBonus = characteristicsShop.charaDict["DAMAGE"].values[SaveManager.Instance.saveCell.DAMAGE - 1];
                else
                    curDamageBonus = characteristicsShop.charaDict["DAMAGE"].baseValue;
            }

            if (!playerStatManager && personController)
                playerStatManager = personController.GetComponent<PlayerStatManager>();

            if (playerStatManager)
            {
                playerStatManager.SetStats(tempDamages, tempEndurance, curDamageBonus);
                playerStatManager.SetWeapon(newWeaponID);
            }
        }
    }

    IEnumerator CheckHealth()
    {
        yield return yiPause;

        while (true)
        {
            // Refreshes every 0.5 s after a 1 s delay. The bars receive fractions, so 30 of 120
            // health gives 0.25.
            yield return yiCheck;

            // A missing or dead hero is swapped for the game controller's current one, which
            // covers hero changes and respawns, once a game controller exists.
            if ((personController == null || personController.isDead) && gameController != null)
                personController = gameController.currentController;

            if (personController != null)
            {
                gameInterface.SetHealthAndStamina(personController.currentHealth / personController.maxHealth,
                    personController.currentStamina / personController.maxStamina);
            }
        }
    }

    public void AddHealth(float percentage)
    {
        // Clamping keeps the change within the full max health either way. For example, 0.25 with
        // maxHealth 200 changes health by 50, and the int cast drops any fraction toward zero.
        percentage = Mathf.Clamp(percentage, -1, 1);

        if (gameController != null)
        {
            gameController.currentController.ChangeHealth(
                (int)(vThirdPersonController.instance.maxHealth * percentage));
        }
    }

    IEnumerator CheckStamina()
    {
        // Rebinds to the current hero. The loop ends once its health reaches 0, and it ends at
        // once when the hero has no vMeleeManager.
        personController = gameController.currentController;
        meleeManager = personController.GetComponent<vMeleeManager>();

        if (meleeManager != null)
        {
            while (personController.currentHealth > 0)
            {
                yield return yiPause;

                if (gameInterface)
                {
                    // The attack button is enabled only while the current stamina covers the
                    // attack's cost.
                    gameInterface.SetAttackButtonActive(
                        (meleeManager.GetAttackStaminaCost() <= personController.currentStamina));
                }
            }
        }
    }

    IEnumerator CheckHealthAndStamina()
    {
        while (true)
        {
            // Every 5 s it plays a warning sound when health or stamina is under 20% of its
            // maximum; with a maximum of 200, that means below 40.
            yield return yiHealth;

            if (personController == null || personController.isDead)
                personController = gameController.currentController;

            if (personController != null)
            {
                if (personController.currentHealth < 0.2f * personController.maxHealth)
                    SoundManager.Instance.PlaySound(SoundType.LITTLE_HEALTH);

                if (personController.currentStamina < 0.2f * personController.maxStamina)
                    SoundManager.Instance.PlaySound(SoundType.LITTLE_ENDURANCE);
            }
        }
    }
}
