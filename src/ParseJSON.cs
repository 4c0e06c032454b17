using LitJson;

/// <summary>
/// Turns the JSON text of one object into the data classes of ReturnClientInfo.cs; the keys are
/// the field names.
/// </summary>
public class ParseJSON {
	
	private static ParseJSON instance;
	
	public static ParseJSON GetInstance()
	{
		if(instance == null)
		{
			instance = new ParseJSON();
		}
		return instance;
	}
	
	public Player_info Parse_Player_info(string json)
	{
		return JsonMapper.ToObject<Player_info>(json);
	}
	
	public Rank_info Parse_Rank_info(string json)
	{
		return JsonMapper.ToObject<Rank_info>(json);
	}
	
	public Pet_info Parse_Pet_info(string json)
	{
		return JsonMapper.ToObject<Pet_info>(json);
	}
	
	public Config_info Parse_Config_info(string json)
	{
		return JsonMapper.ToObject<Config_info>(json);
	}
}
