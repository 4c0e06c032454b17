using UnityEngine;

/// <summary>
/// A plain record of a character's unlock cost and per-level stats. The cur, next and max fields
/// hold values for the current level, the next level and the cap.
/// </summary>
public class CharacterAttribute {
	
	public bool isLocked;
	public string name;
	
	
	public int id;
	public int maxLevel;
	public int curLevel;
	
	// type of money
	public int ownPriceType;
	// the price that you need if you want to own
	public int ownPrice;
	// the price that you need to upgrade to next level 
	public int upgradPrice;
	
	/// <summary>
	/// The currency code for upgrades, paired with upgradPrice.
	/// </summary>
	public int upgradePriceType;
	
	// current hp
	public int curHP;
	// the next level's hp;
	public int nextHP;
	// max hp;
	public int maxHP;
	
	// the buff to lolipop
	public float curLolipopBuf;
	// the next level's buff to lolipop 
	public float nextLolipopBuf;
	// the max buff to lolipop
	public float maxLolipopoBuf;
	
	// the buff to score
	public float curScoreBuf;
	
	public float nextScoreBuf;
	
	public float maxScoreBuf;
	
	// the special skill description
	public int specialSkillType;
	public string skillDesp;
	// max level's skill value
	public float maxSkillValue;
	
	public float curStartCraneTime;
	
	public float nextStartCraneTime;
	
	public float curMagnetTime;
	
	public float nextMagnetTime;
	
	public float curRebornHP;
	
	public float nextRebornHP;
	
	public float curProtectionTime;
	
	public float nextProtectionTime;
	
	public float curSkillValue;
	// next level's skill value
	public float nextSkillValue;
	
	public bool isWulingUnLock;
}
