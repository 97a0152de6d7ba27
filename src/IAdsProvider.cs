/// <summary>
/// Marks ad providers and adds nothing beyond IProvider's enable flag.
/// </summary>
public interface IAdsProvider : IProvider
{
}
