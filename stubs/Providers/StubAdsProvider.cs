// Stand-in for an ad network's SDK: not the network's code. It keeps what the plug-in tells it, so a
// game or test can read it back; it shows no ads.
using UnityEngine;

public class StubAdsProvider : MonoBehaviour, IAdsProvider, IBannerProvider, IVideoAds, IConsent
{
    public bool IsProviderEnable { get; set; }
    public bool IsBannerEnable { get; set; }
    public bool IsVideoEnable { get; set; }
    /// <summary>Null until a consent change reaches it.</summary>
    public bool? Consent { get; private set; }

    public void ChangeConsent(bool consent)
    {
        Consent = consent;
    }
}
