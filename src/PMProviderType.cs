/// <summary>
/// Two provider kinds; ad is zero, so it is the default value.
/// </summary>
public enum PMProviderType
{
	ad,
	analytics
}
