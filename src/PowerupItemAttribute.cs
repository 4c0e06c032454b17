using UnityEngine;

/// <summary>
/// An owned power-up: how many, whether it is chosen for the next run, and its bonus.
/// </summary>
public class PowerupItemAttribute {
	
	public static int POWERUP_EXTRABLOOD = 1;
	public static int POWERUP_KAIJUCHONGCI = 2;
	public static int POWERUP_SIWANGCHONGCI = 3;
	public static int POWERUP_CLEARENEMY = 4;
	public static int POWERUP_XUEPING = 5;
	public static int POWERUP_ZHUFU = 6;
	
	// the blessing's kinds of bonus (bufType of POWERUP_ZHUFU)
	public static int POWERUP_ZHUFU_SCORE = 1;
	public static int POWERUP_ZHUFU_LOLIPOP = 2;
	
	public int id;
	public string name;
	public string imageName;
	public int count;
	// chosen for the next run
	public bool bUse;
	public int bufType;
	// extra hp of the extra blood, or the blessing's bonus as a fraction
	public float bufValue;
}
