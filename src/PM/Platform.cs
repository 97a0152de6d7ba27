/*
 * Enumerates target platforms, with Unknown first as the default zero value.
 */
namespace PM
{
    public enum Platform
    {
        Unknown,
        iOS,
        tvOS,
        Android,
        Amazon,
        Windows,
        WebPlayer,
    }
}
