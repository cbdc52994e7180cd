/*
 * A collectible prize that, when AddBonus is called, grants gold or a health potion through
 * singleton managers, shows an event message, notifies its owning chest, plays an effect and
 * destroys itself.
 */
using UnityEngine;

public class Bonus : MonoBehaviour {
	[HideInInspector]
	public Chest chest = null;
	public PrizeType prizeType = PrizeType.GOLD;

    private bool isCollected = false;
    private int value = 1;
		
	public void SetValue(int val) {
		// Values below 1 become 1, so SetValue(0) or SetValue(-5) gives 1.
		value = val >= 1 ? val : 1;
	}


	public void AddBonus() {
		if(isCollected) {
			return;
		}

		switch(prizeType) {
		case PrizeType.GOLD:
			if (MoneyController.Instance != null) {
				if(SoundManager.Instance) {
					SoundManager.Instance.PlayOneShotSound(SoundType.MONEY);
				}
				MoneyController.Instance.AddMoney(value);
					
				if(GameIntreface.Instance != null) {
					GameIntreface.Instance.SetEventText("+" + value + " golds", 2.0f);
				}
			}
			break;
		case PrizeType.HEALTH_POTION:
			if(BonusCounter.Instance != null) {
				BonusCounter.Instance.AddBonus(PrizeType.HEALTH_POTION);

				if(GameIntreface.Instance != null) {
					GameIntreface.Instance.SetEventText("+1 HEALTH POTION", 2.0f);
				}
			}
			break;
		default:
			break;
		}
		
		// This is set even when the matching manager is absent, in which case nothing is granted;
		// it makes later calls return at once.
		isCollected = true;
		if(chest != null) {
			chest.TakeFromChest();
		}

		if(BonusCounter.Instance != null) {
			BonusCounter.Instance.UseAddBonusEffect(prizeType, transform.position);
		}
		Destroy(gameObject);
	}
}
