using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The gift packs, one per LibaoAttribute type (id = type), and which of them to offer.
/// </summary>
public class LibaoConfig {
	
	private static List<LibaoAttribute> libaos = new List<LibaoAttribute>();
	
	private static string[] imageNames = {"libao_content_zzx_super", "libao_content_zzx_res", "libao_content_zzx_xinshou", "libao_content_zzx_sc",
		"libao_content_zzx_pets", "libao_content_zzx_powerups", "libao_content_zzx_daimeng", "libao_content_zzx_zhuangb"};
	
	// the pets of LIBAO_PETS: yang, qie, shayu
	public static int[] packPets = {10, 11, 12};
	
	public static void Init()
	{
		libaos.Clear();
		for(int i=0; i<imageNames.Length; i++)
		{
			LibaoAttribute libao = new LibaoAttribute();
			libao.id = i;
			libao.type = i;
			libao.imageName = imageNames[i];
			libao.owned = PlayerPrefs.GetInt("libao_owned" + i, 0) == 1;
			libaos.Add(libao);
		}
	}
	
	public static LibaoAttribute GetLibao(int id)
	{
		return libaos[id];
	}
	
	public static int GetSuperLibaoID()
	{
		return LibaoAttribute.LIBAO_SUPER;
	}
	
	public static int GetResLibaoID()
	{
		return LibaoAttribute.LIBAO_RES;
	}
	
	public static int GetPetLibaoID()
	{
		return LibaoAttribute.LIBAO_PETS;
	}
	
	/// <summary>
	/// The pets pack while one of its pets is locked, else the resources pack.
	/// </summary>
	public static int ShowPetLibaoInGacha()
	{
		return IsPackPetLocked() ? LibaoAttribute.LIBAO_PETS : LibaoAttribute.LIBAO_RES;
	}
	
	/// <summary>
	/// The super pack until it is owned, the pets pack while one of its pets is locked, then the
	/// resources pack, which is always last.
	/// </summary>
	public static int[] GetLibaoIDForMainScene()
	{
		List<int> ids = new List<int>();
		if(!GetLibao(LibaoAttribute.LIBAO_SUPER).owned)
		{
			ids.Add(LibaoAttribute.LIBAO_SUPER);
		}
		if(IsPackPetLocked())
		{
			ids.Add(LibaoAttribute.LIBAO_PETS);
		}
		ids.Add(LibaoAttribute.LIBAO_RES);
		return ids.ToArray();
	}
	
	private static bool IsPackPetLocked()
	{
		foreach(int petId in packPets)
		{
			if(PlayerConfig.GetPet(petId).isLocked)
			{
				return true;
			}
		}
		return false;
	}
}
