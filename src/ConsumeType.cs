/*
 * Integer codes for currencies and reward sources; GachaConfig.Gacha matches GOLDEGG and LOLIPOP,
 * and FREE defaults to zero.
 */
using UnityEngine;

public class ConsumeType {

	public static int GOLDEGG = 1; 
	
	public static int LOLIPOP = 2;
	
	public static int GACHA = 3;
	
	public static int COMPLETE_LEVEL = 4;
	
	public static int FIRST_TOPUP = 5;
	
	public static int CONTINUE_LOGIN = 6;
	
	public static int RMB = 7;
	
	public static int FREE ;
}
