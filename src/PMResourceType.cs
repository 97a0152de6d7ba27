/// <summary>
/// PMResourcesManager keeps each type in its own map.
/// </summary>
public enum PMResourceType {
	bubbles,
	resources
}

public delegate void ResourceLoaded(PMResourceType type, string tag);
