using System.Collections.Generic;

/// <summary>
/// Keeps the banner providers by tag, as PMProvidersManager registers them.
/// </summary>
public class PMBannersMechanism
{
	public readonly Dictionary<string, IBannerProvider> bannerProviders = new Dictionary<string, IBannerProvider>();

	public void AdProvider(string providerTag, IBannerProvider provider)
	{
		bannerProviders[providerTag] = provider;
	}
}
