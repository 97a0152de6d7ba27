/// <summary>
/// showStart holds back provider starts while the game shows its start.
/// </summary>
public enum PluginManagerState
{
	normal,
	showStart
}
