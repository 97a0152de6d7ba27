using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

/// <summary>
/// The local parameters ship in Resources; the remote ones are downloaded from the local xmlUrl.
/// PlatformPluginManager fills both.
/// </summary>
public static class PluginManager
{
	internal static Dictionary<string, string> localParameters = new Dictionary<string, string>();
	internal static Dictionary<string, string> remoteParameters = new Dictionary<string, string>();

	private static PluginManagerState gameState;

	/// <summary>
	/// The value, or "" when there is none.
	/// </summary>
	public static string GetLocalParameter(string name)
	{
		return GetParameter(localParameters, name);
	}

	public static string GetRemoteParameter(string name)
	{
		return GetParameter(remoteParameters, name);
	}

	public static PluginManagerState GetGameState()
	{
		return gameState;
	}

	public static void SetGameState(PluginManagerState state)
	{
		gameState = state;
	}

	/// <summary>
	/// One element per parameter under the root: &lt;xmlUrl&gt;...&lt;/xmlUrl&gt;.
	/// </summary>
	internal static Dictionary<string, string> ParseParameters(string xml)
	{
		return XElement.Parse(xml).Elements().ToDictionary(element => element.Name.LocalName, element => element.Value);
	}

	private static string GetParameter(Dictionary<string, string> parameters, string name)
	{
		string value;
		return parameters.TryGetValue(name, out value) ? value : "";
	}
}
