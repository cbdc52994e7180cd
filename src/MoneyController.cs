/*
 * Holds the gold balance, loaded from the save in Awake, and writes every change back to the save
 * before notifying addMoneyEvent. BuyItem deducts a price only when it can be paid; otherwise it
 * raises noMoneyEvent and returns false.
 */
using System;
using UnityEngine;

public class MoneyController : MonoBehaviour
{
	public Action<int> addMoneyEvent;

	public Action noMoneyEvent;

	private int money;

	[HideInInspector]
	public int PaidVersionStartMoney;

	public int Money
	{
		get
		{
			return money;
		}
	}

	public static MoneyController Instance
	{
		get;
		private set;
	}

	private void Awake()
	{
		Instance = this;
		if (SaveManager.Instance)
		{
			money = SaveManager.Instance.saveCell.MONEY;
		}
		LANRIDORCheatGUI.OnAddMoney += AddMoney;
	}

	public void AddMoney(int add)
	{
		money += add;
		// Clamps at zero, so 5 plus -8 leaves 0.
		if (money < 0)
		{
			money = 0;
		}
		if (SaveManager.Instance)
		{
			SaveManager.Instance.saveCell.MONEY = money;
			SaveManager.Instance.SaveData();
		}
		if (addMoneyEvent != null)
		{
			addMoneyEvent(money);
		}
	}

	public bool BuyItem(int price)
	{
		if (price > money)
		{
			if (noMoneyEvent != null)
			{
				noMoneyEvent();
			}
			return false;
		}
		AddMoney(-price);
		return true;
	}

	public void ClearMoney()
	{
		// Goes through AddMoney so the save and listeners see the zero.
		AddMoney(-money);
	}
}
