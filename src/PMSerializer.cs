using Newtonsoft.Json;

public static class PMSerializer
{
	/// <summary>
	/// Enums are read by name, such as "on_idle".
	/// </summary>
	public static T Deserialize<T>(string json)
	{
		return JsonConvert.DeserializeObject<T>(json);
	}
}
