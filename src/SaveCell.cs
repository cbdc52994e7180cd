using System;
using UnityEngine;

/// <summary>
/// Класс одной ячейки сохранений
/// </summary>
[Serializable]
public class SaveCell : ScriptableObject
{
	public int			MONEY;					// КОЛ-ВО МОНЕТ	//	Serializable - говорит о возможности сохранения ScriptableObject при создании подкласса
	public int			HEALTH;					// УРОВЕНЬ ЗДОРОВЬЯ
	public int			ENDURANCE;				// УРОВЕНЬ ВЫНОСЛИВОСТИ
	/// <summary>
	/// Upgrade levels: 0 means the base value, and n reads the shop's values[n - 1].
	/// </summary>
	public int			DAMAGE;					// УРОВЕНЬ УРОНА
	public int			LUCK;					// УРОВЕНЬ УДАЧИ
	/// <summary>
	/// Weapon id passed to the weapon shop and the stat manager on load and on respawn.
	/// </summary>
	public int			CURRENT_WEAPON;			// ТЕКУЩЕЕ ОРУЖИЕ
	public int			HEALTH_POTIONS;			// КОЛ-ВО ЗЕЛИЙ
	public WeaponData[]	WEAPONS;				// ОРУЖИЯ ['УРОВЕНЬ', 'НАДО ВКЛЮЧИТЬ?']
	public TotemData[]	TOTEMS;					// ТОТЕМЫ
	/// <summary>
	/// Skin states by skin key: 0 not bought, 1 bought, 2 selected.
	/// </summary>
	public int			WARRIOR;
	public int			VIKING;
	public int			SAMURAI;
}
