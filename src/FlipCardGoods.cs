/*
 * Reward contents of one flipped card: lolipop and gold egg counts plus lists of pet and power-up
 * ids; FIRST_LOLIPOP defaults to zero.
 */
using UnityEngine;
using System.Collections.Generic;


public class FlipCardGoods{

	public static int FIRST_LOLIPOP;
	public static int FIRST_GOLDEGG = 1;
	public static int FIRST_POWERUP = 2;
	public static int FIRST_PET = 3;
	//card number
	public int cardid;
	
	public int lolipop;
	public int goldegg;
	public List<int> petlst=new List<int>();
	//power up
	public List<int> powerlst=new List<int>();
}
