// Stand-in for an analytics service's SDK: not the service's code. It keeps what the plug-in tells
// it, so a game or test can read it back; it sends nothing.
using UnityEngine;

public class StubAnalyticsProvider : MonoBehaviour, IProvider, IConsent
{
    public bool IsProviderEnable { get; set; }
    /// <summary>Null until a consent change reaches it.</summary>
    public bool? Consent { get; private set; }

    public void ChangeConsent(bool consent)
    {
        Consent = consent;
    }
}
