/// <summary>
/// InitProvider sets IsBannerEnable from enableBanners; PMBannersMechanism keeps these by tag.
/// </summary>
public interface IBannerProvider : IProvider
{
    bool IsBannerEnable { get; set; }
}
