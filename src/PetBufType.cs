using UnityEngine;

/// <summary>
/// Codes of a pet's skill (PetAttribute.bufType, Pet_price.skill_type).
/// </summary>
public class PetBufType {
	
	public static int LOLIPOPBUF = 1;
	public static int SCOREBUF = 2;
	public static int ENERGYBUF = 3;
	public static int EXTRAGETBUF = 4;
	public static int DAILYLOGIN_LOLIPOP_BUF = 5;
	public static int DAILYLOGIN_BUF = 6;
	public static int ENERGY_SLOW_BUF = 7;
	public static int GOLDEGG_BUF = 8;
	public static int XUEPING_BUF = 9;
}
