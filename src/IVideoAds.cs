/// <summary>
/// InitProvider sets IsVideoEnable from the provider data's enableVideo flag.
/// </summary>
public interface IVideoAds : IProvider
{
    bool IsVideoEnable { get; set; }
}
