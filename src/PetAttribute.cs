using UnityEngine;

/// <summary>
/// A pet's record and its values at the current level. Only the cur/next pair that matches
/// bufType is set; the others stay 0.
/// </summary>
public class PetAttribute {
	
	public bool isLocked;
	public int id;
	public string imagename;
	public string displayName;
	// rarity: a, b, c or s
	public string classStr;
	public string bufDesp;
	// a PetBufType code
	public int bufType;
	public float maxbuf;
	
	public int level;
	public int maxLevel;
	
	// the price to upgrade to next level
	public int upgradePriceType;
	public int upgradPrice;
	
	public float curLolipopbuf;
	public float nextLolipopbuf;
	public float curScorebuf;
	public float nextScorebuf;
	public float curEnergyBuf;
	public float nextEnergyBuf;
	public float curExtraGem;
	public float nextExtrGem;
	public float curDailyLoginLolipop;
	public float nextDailyLoginLolipop;
	public float curDailyLoginBuf;
	public float nextDailyLoginBuf;
	public float curSlowEnergy;
	public float nextSlowEnergy;
	public float curDailyLoginEgg;
	public float nextDailyLognEgg;
	public float curXuepingBuf;
	public float nextXuepingBuf;
}
