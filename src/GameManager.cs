/*
 * Switches the in-game UI between states by showing the panels bound to one MenuState, hiding the
 * rest and applying that panel's Time.timeScale. Shop, pause, resume, menu and restart handlers go
 * through SetGameState and log analytics events. Menu and restart reload scenes by build index.
 * Money labels stay in sync through MoneyController events subscribed at Start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
	private static GameManager instance;

	[HideInInspector]
	public MenuState state;

	public List<GamePanel> panels;

	protected GamePanel currentPanel;

	public Text[] moneyText;

	public GameObject noMoneyPanel;

	public Action openShopAction;

	public Action startGameAction;

	public Action<bool> pauseAction;

	public Action<MenuState> setStateAction;

	/// <summary>
	/// Set in Awake to the active scene's build index. OpenMenu loads the index one lower, so a
	/// game scene at 2 returns to scene 1.
	/// </summary>
	private int currentScenIndex = 2;

	public static GameManager Instance
	{
		get
		{
			if (instance == null)
			{
				// Searches the scene only when accessed before Awake has assigned the instance.
				instance = FindObjectOfType<GameManager>();
			}
			return instance;
		}
	}

	private void Awake()
	{
		instance = this;
		currentScenIndex = SceneManager.GetActiveScene().buildIndex;
	}

	private void Start()
	{
		Time.timeScale = 1f;
		if (moneyText.Length > 0)
		{
			SetMoneyEvents();
		}
		SetGameState(MenuState.Game);
	}

	private void SetMoneyEvents()
	{
		if (MoneyController.Instance)
		{
			MoneyController.Instance.addMoneyEvent += SetMoneyText;
			MoneyController.Instance.noMoneyEvent += OpenNoMoneyPanel;
			// AddMoney(0) fires addMoneyEvent with the current balance, so the labels show it
			// right away.
			MoneyController.Instance.AddMoney(0);
		}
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

	public void ResumeGame()
	{
		SetGameState(MenuState.Game);
	}

	public void OpenShop()
	{
		SetGameState(MenuState.Shop);
		if (openShopAction != null)
		{
			openShopAction();
		}
		if (LANRIDORFlurry.Instance)
		{
			LANRIDORFlurry.Instance.pSetEventStr("Shop");
		}
	}

	public void CloseShop()
	{
		SetGameState(MenuState.Game);
		if (LANRIDORFlurry.Instance)
		{
			LANRIDORFlurry.Instance.pSetEventStr("Close Shop");
		}
	}

	public void PauseButton(bool isPause)
	{
		if (isPause)
		{
			SetGameState(MenuState.Pause);
			GBNHZshow.Instance.Show("pause");
		}
		else
		{
			SetGameState(MenuState.Game);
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

	public void OpenMenu()
	{
		if (LANRIDORFlurry.Instance)
		{
			LANRIDORFlurry.Instance.pSetEventStr("Tap Main Menu PW");
		}
		// Relies on the menu scene sitting directly before the game scene in the build order.
		SceneManager.LoadScene(currentScenIndex - 1);
	}

	public void RestartGame()
	{
		if (LANRIDORFlurry.Instance)
		{
			LANRIDORFlurry.Instance.pSetEventStr("Tap Restart PW");
		}
		// Reloading the active scene resets everything it holds.
		SceneManager.LoadScene(currentScenIndex);
	}

	/// <summary>
	/// Stores the state, hides every panel not bound to it and remembers the matching panel; if
	/// several panels match, the last one wins. Showing happens after hiding, so an object listed
	/// in both the old and the new panel ends up active.
	/// </summary>
	public void SetGameState(MenuState _state)
	{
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
			// A panel with a time scale of 0 freezes gameplay while it is shown.
			Time.timeScale = currentPanel.timeScale;
		}
		if (setStateAction != null)
		{
			setStateAction(state);
		}
	}
}
