/// <summary>
/// InitProvider sets IsProviderEnable from enableAds, then registers the provider by tag.
/// </summary>
public interface IProvider
{
    bool IsProviderEnable { get; set; }
}
