/*
 * Draws one weighted gacha reward. Each pool has three parallel tables giving, for each slot, a
 * probability, a reward type and a count or id. Gacha picks a slot from the gold-egg or lolipop
 * pool with GetGoodIndex. When the result is type 4, it keeps redrawing while the slot is type 4
 * and its value is in ownPetId. Any other consume type returns null.
 */
using UnityEngine;

public class GachaConfig {
     
	private static float[] lolipopGachaFactor = { 0.03f,   0.05f,   0.09f ,  0.09f,  0.01f,  0.02f,  0.03f ,  0.1f,    0.1f,    0.1f,    0.1f,    0.1f,    0.06f,   0.06f,   0.02f,  0.02f,  0.02f };
	private static int[] lolipopGachaGoodType = {  2 ,     2,      2,      2,      1,     1,     1,       3,       3,       3,       3,       3,       4,       4,       4,      4,      4 };
	private static int[] lolipopGachaGoodCount= {  4888,   2888,   1888 ,  888,    40,    20,    10,      6,       5,       1,       2,       3,       1,       3,       5,      6,      7};
	private static float[] goldeggGachaFactor = { 0.05f,   0.06f,   0.1f ,   0.1f,   0.04f,   0.1f,   0.1f,    0.01f, 0.01f, 0.01f, 0.01f, 0.01f, 0.08f, 0.08f, 0.08f, 0.04f, 0.04f, 0.04f, 0.04f };
	private static int[] goldeggGachaGoodType = {  2 ,      2,      2,      2,      1,      1,      1,       3,    3,    3,    3,    3,    4,    4,    4,    4,    4,    4,    4 };
	private static int[] goldeggGachaGoodCount= {  8888,   6888,   4888,  2888,     68,    48,     28,      6,    5,    1,    2,    3,    5,    6,    7,    9,    10,    11,  12};
	// type = 1 goldegg  type = 2 lolipop
	public static Gacha_Return Gacha(int type,int[] ownPetId)
	{
		if(type == ConsumeType.GOLDEGG)
		{
			int gachaIndex = GetGoodIndex(goldeggGachaFactor);
			Gacha_Return ret = new Gacha_Return();

			ret.gacha_type = goldeggGachaGoodType[gachaIndex];
			ret.gacha_value = goldeggGachaGoodCount[gachaIndex];
				
			if(ret.gacha_type ==4)   
			{
				while(goldeggGachaGoodType[gachaIndex] == 4 && IsGachaOwnPet(goldeggGachaGoodCount[gachaIndex],ownPetId))
				{
					 gachaIndex = GetGoodIndex(goldeggGachaFactor);
					ret.gacha_type = goldeggGachaGoodType[gachaIndex];
					ret.gacha_value = goldeggGachaGoodCount[gachaIndex];
				}
			}
			return ret;
		}
		else if(type == ConsumeType.LOLIPOP)
		{
			int gachaIndex = GetGoodIndex(lolipopGachaFactor);
			Gacha_Return ret = new Gacha_Return();
			ret.gacha_type = lolipopGachaGoodType[gachaIndex];
			ret.gacha_value = lolipopGachaGoodCount[gachaIndex];
			if(ret.gacha_type ==4) 
			{
				while(lolipopGachaGoodType[gachaIndex] == 4 && IsGachaOwnPet(lolipopGachaGoodCount[gachaIndex],ownPetId))
				{
					gachaIndex = GetGoodIndex(lolipopGachaFactor);
					ret.gacha_type = lolipopGachaGoodType[gachaIndex];
					ret.gacha_value = lolipopGachaGoodCount[gachaIndex];
				}
			}
			return ret;
		}
		return null;
	}
	
	/// <summary>
	/// Linear search through the owned ids; a null or empty array counts as owning nothing.
	/// </summary>
	private static bool IsGachaOwnPet(int gachaId,int[] ownpet)
	{
		if(ownpet == null || ownpet.Length<1)
		{
			return false;
		}
		int i=0;
		while(i<ownpet.Length)
		{
			if(ownpet[i] == gachaId)
			{
				return true;
			}
			i++;
		}
		return false;
	}
	
	/// <summary>
	/// Scales the weight total to thousandths, draws an integer below it and finds the slot whose
	/// cumulative interval holds it. The lolipop weights sum to 1.0, so a draw of 120 becomes 0.12,
	/// which lies in [0.08, 0.17) and selects slot 2. A draw that matches no interval leaves index
	/// 0.
	/// </summary>
	private static int  GetGoodIndex(float[] prob)
	{
		int tindex = 0;
		int probSum = ((int)(Sum(prob,prob.Length)*1000));
		float randomVal = (float)Random.Range(0, probSum)/1000;
		for(int j=0;j<prob.Length;j++)
		{
			float sum_st = Sum(prob,j);
			float sum_end = Sum(prob,j+1);			
			if(randomVal>=sum_st && randomVal <sum_end)
			{				
				tindex = j;
				break;
			}
		}
		return tindex;
	}
	
	/// <summary>
	/// Adds the first index weights, so Sum(prob, j) and Sum(prob, j+1) bound slot j's interval.
	/// </summary>
	public static float Sum(float[] value,int index)
	{
		float ret = 0;
		for(int i=0; i<index;i++)
		{
			ret = ret + value[i];
		}
		return ret;
	}
	
}
