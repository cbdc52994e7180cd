/*
 * Runs the main menu's state machine. SetMenuState activates the panels of one MenuState, hides
 * the others, applies that panel's time scale and records the previous state. Handlers for shop,
 * quests, pause, start, continue, restart and menu go through it, save data, log analytics and
 * raise actions that other components subscribe to. Money labels hook MoneyController events,
 * waiting in a coroutine if it is missing, and a cheat hook clears saved data and reloads scene 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
	private static MenuManager instance;

	[HideInInspector]
	public MenuState state;

	/// <summary>
	/// ShopControllerNew reads this to tell whether the shop was opened from the game, and
	/// CloseQuests returns to it.
	/// </summary>
	[HideInInspector]
	public MenuState prevState;

	public List<Panel> panels;

	protected Panel currentPanel;

	/// <summary>
	/// Cached waits that are reused for every poll: 0.5 seconds between money controller checks and
	/// 5 seconds for the loading screen.
	/// </summary>
	private YieldInstruction yi = new WaitForSeconds(0.5f);

	private YieldInstruction yiLoading = new WaitForSeconds(5f);

	public Text[] moneyText;

	public GameObject noMoneyPanel;

	public GameObject loadingPanel;

	public Action openShopAction;

	public Action startGameAction;

	public Action stopGameAction;

	public Action continueGameAction;

	public Action<bool> pauseAction;

	public Action<MenuState> setStateAction;

	public static MenuManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<MenuManager>();
			}
			return instance;
		}
	}

	public void TapEnableCheats(bool left)
	{
	}

	public void _FlurryEvent(string eventName)
	{
		LANRIDORFlurry.Instance.pSetEventStr(eventName);
	}

	public void SendMoreGames()
	{
		if (LANRIDORFlurry.Instance)
		{
			// The suffix is "MM" except on the Pause and WinLose screens, where it is "PW".
			LANRIDORFlurry.Instance.pSetEventStr("Tap More Games " + ((state != MenuState.Pause && state != MenuState.WinLose) ? "MM" : "PW"));
		}
	}

	public void SendRateGame()
	{
		if (LANRIDORFlurry.Instance)
		{
			LANRIDORFlurry.Instance.pSetEventStr("Tap Rate Game " + ((state != MenuState.Pause && state != MenuState.WinLose) ? "MM" : "PW"));
		}
	}

	private void Awake()
	{
		instance = this;
		// Runs in Awake, so the first screen is already set before any subscriber's Start.
		SetMenuState(MenuState.FirstScreen);
		// A static event, so OnDestroy removes the handler to keep a reloaded scene from calling a
		// destroyed manager.
		LANRIDORCheatGUI.OnClearPrefs += CleanAndRestart;
		if (loadingPanel)
		{
			loadingPanel.SetActive(false);
		}
	}

	private void Start()
	{
		Time.timeScale = 1f;
		if (moneyText.Length > 0)
		{
			if (MoneyController.Instance)
			{
				SetMoneyEvents();
			}
			else
			{
				// Polls every 0.5 seconds until a MoneyController exists, then hooks the labels
				// once.
				StartCoroutine(SignCoroutine());
			}
		}
	}

	private IEnumerator SignCoroutine()
	{
		while (!MoneyController.Instance)
		{
			yield return yi;
		}
		SetMoneyEvents();
	}

	private IEnumerator LoadingCoroutine()
	{
		// Silences the main camera's audio listener while the loading panel shows for 5 seconds,
		// then restores it.
		Camera.main.GetComponent<AudioListener>().enabled = false;
		if (loadingPanel)
		{
			loadingPanel.SetActive(true);
		}
		yield return yiLoading;
		if (loadingPanel)
		{
			loadingPanel.SetActive(false);
		}
		Camera.main.GetComponent<AudioListener>().enabled = true;
	}

	private void SetMoneyEvents()
	{
		MoneyController.Instance.addMoneyEvent += SetMoneyText;
		MoneyController.Instance.noMoneyEvent += OpenNoMoneyPanel;
		// Pushes the current balance to the labels immediately.
		MoneyController.Instance.AddMoney(0);
	}

	private void SetMoneyText(int money)
	{
		for (int i = 0; i < moneyText.Length; i++)
		{
			moneyText[i].text = money.ToString();
		}
	}

	private void OpenNoMoneyPanel()
	{
		if (noMoneyPanel)
		{
			noMoneyPanel.SetActive(true);
		}
	}

	private void OnDestroy()
	{
		LANRIDORCheatGUI.OnClearPrefs -= CleanAndRestart;
	}

	public void OpenShopFromGame()
	{
		SetMenuState(MenuState.Shop);
		if (openShopAction != null)
		{
			openShopAction();
		}
		if (LANRIDORFlurry.Instance)
		{
			LANRIDORFlurry.Instance.pSetEventStr("Shop");
		}
	}

	/// <summary>
	/// Logs the play tap as well as the shop event, because the menu's play button opens the shop.
	/// </summary>
	public void OpenShop()
	{
		SetMenuState(MenuState.Shop);
		if (openShopAction != null)
		{
			openShopAction();
		}
		if (LANRIDORFlurry.Instance)
		{
			LANRIDORFlurry.Instance.pSetEventStr("Tap Play Game MM");
			LANRIDORFlurry.Instance.pSetEventStr("Shop");
		}
	}

	public void CloseShop()
	{
		SetMenuState(MenuState.FirstScreen);
		SaveShopData();
	}

	public void CloseShopFromGame()
	{
		// Returns to the game instead of the first screen.
		SetMenuState(MenuState.Game);
		SaveShopData();
	}

	private void SaveShopData()
	{
		if (SaveManager.Instance)
		{
			SaveManager.Instance.SaveData();
		}
		if (LANRIDORFlurry.Instance)
		{
			LANRIDORFlurry.Instance.pSetEventStr("Close Shop");
		}
	}

	public void OpenFirstStartScreen()
	{
		SetMenuState(MenuState.FirstScreen);
	}

	public void StartGame()
	{
		// Saves shop changes before the game starts and before startGameAction subscribers run.
		SaveShopData();
		SetMenuState(MenuState.Game);
		if (startGameAction != null)
		{
			startGameAction();
		}
	}

	public void ContinueGame()
	{
		StartCoroutine(LoadingCoroutine());
		SetMenuState(MenuState.Game);
		if (continueGameAction != null)
		{
			continueGameAction();
		}
	}

	/// <summary>
	/// Empties potions and money before continuing.
	/// </summary>
	public void DeleteAllAndContinue()
	{
		if (BonusCounter.Instance)
		{
			BonusCounter.Instance.SetBonusToZero(PrizeType.HEALTH_POTION);
		}
		if (MoneyController.Instance)
		{
			MoneyController.Instance.ClearMoney();
		}
		ContinueGame();
	}

	/// <summary>
	/// Clears saved data and reloads scene 0 asynchronously.
	/// </summary>
	private void CleanAndRestart()
	{
		if (SaveManager.Instance)
		{
			SaveManager.Instance.ClearData();
		}
		SceneManager.LoadSceneAsync(0);
	}

	public void PauseButton(bool isPause)
	{
		if (isPause)
		{
			SetMenuState(MenuState.Pause);
			GBNHZshow.Instance.Show("pause");
		}
		else
		{
			SetMenuState(MenuState.Game);
			if (LANRIDORFlurry.Instance)
			{
				LANRIDORFlurry.Instance.pSetEventStr("Tap Resume PW");
			}
		}
		if (pauseAction != null)
		{
			pauseAction(isPause);
		}
	}

	public void OpenQuests()
	{
		SetMenuState(MenuState.Quest);
	}

	public void CloseQuests()
	{
		// Returns one step only. Because SetMenuState overwrites prevState, calling this again
		// goes back to the quest screen.
		SetMenuState(prevState);
	}

	public void OpenMenu()
	{
		if (LANRIDORFlurry.Instance)
		{
			LANRIDORFlurry.Instance.pSetEventStr("Tap Main Menu PW");
		}
		SetMenuState(MenuState.FirstScreen);
		if (stopGameAction != null)
		{
			stopGameAction();
		}
	}

	public void RestartGame()
	{
		if (LANRIDORFlurry.Instance)
		{
			LANRIDORFlurry.Instance.pSetEventStr("Tap Restart PW");
		}
		// Stop runs before start so subscribers tear down the running game before a new one
		// begins.
		if (stopGameAction != null)
		{
			stopGameAction();
		}
		SetMenuState(MenuState.Game);
		if (startGameAction != null)
		{
			startGameAction();
		}
	}

	public void SetMenuState(MenuState _state)
	{
		// prevState is overwritten even when the state is unchanged, so calling SetMenuState(Game)
		// twice leaves prevState as Game.
		prevState = state;
		state = _state;
		for (int count = panels.Count, i = 0; i < count; i++)
		{
			if (panels[i].state == state)
			{
				currentPanel = panels[i];
				continue;
			}
			foreach (GameObject panelObject in panels[i].gameObjects)
			{
				if (panelObject != null)
				{
					panelObject.SetActive(false);
				}
			}
		}
		if (currentPanel != null)
		{
			foreach (GameObject panelObject in currentPanel.gameObjects)
			{
				if (panelObject != null)
				{
					panelObject.SetActive(true);
				}
			}
			Time.timeScale = currentPanel.timeScale;
		}
		if (setStateAction != null)
		{
			setStateAction(state);
		}
	}

	public void GetRewardFreeMoney()
	{
		if (MoneyController.Instance)
		{
			// Adds the amount GBNHZinit.GetDelay returns for "reward1", converted with an int
			// cast.
			MoneyController.Instance.AddMoney((int)GBNHZinit.GetDelay("reward1"));
			if (LANRIDORFlurry.Instance)
			{
				LANRIDORFlurry.Instance.pSetEventStr("Gold Earned Shop");
			}
		}
	}

	public void GetRewardNoMoneyPanel()
	{
		if (MoneyController.Instance)
		{
			// Closes the no-money panel after granting the "reward2" amount.
			MoneyController.Instance.AddMoney((int)GBNHZinit.GetDelay("reward2"));
			if (noMoneyPanel)
			{
				noMoneyPanel.SetActive(false);
			}
			if (LANRIDORFlurry.Instance)
			{
				LANRIDORFlurry.Instance.pSetEventStr("Reward NoMoney Shop Earned");
			}
		}
	}
}
