public interface IAdsProvider : IProvider
{
}
