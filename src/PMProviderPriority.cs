/// <summary>
/// When a provider starts: on_start first, on_idle from the waiting list, on_demand once it is asked
/// for, never not at all.
/// </summary>
public enum PMProviderPriority
{
	on_start,
	on_idle,
	on_demand,
	never
}
