/*
 * Integer codes for character special skills; CA_SKILL_NONE keeps the default value of zero.
 */
using UnityEngine;

public class CharacterSkillType {
	
	public static int CA_SKILL_MULTIJUMP = 1;
	public static int CA_SKILL_PROTECTION = 2;
	public static int CA_SKILL_FREEREBORN = 3;
	public static int CA_SKILL_RANDOM_PROTECTION = 4;
	
	public static int CA_SKILL_NONE;
}
