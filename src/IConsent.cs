/// <summary>
/// Takes the player's answer; both stub providers store it in Consent.
/// </summary>
public interface IConsent
{
    void ChangeConsent(bool consent);
}
