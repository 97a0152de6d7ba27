/*
 * Caches textures by tag in two maps, bubble icons and general resources, behind static methods
 * that use a lazily created singleton. Textures come from a URL through a WWW coroutine or from a
 * Resources.Load path. Asking for a tag that is already cached raises PMResorcesLoadedEvent at
 * once, and every outcome is reported through the three static events. resourcesFromAssets records
 * textures loaded from assets, so clearing only forgets those and destroys downloaded ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PM.Utils;

public class PMResourcesManager : MonoBehaviour {
	public static event ResourceLoaded PMResorcesLoadedEvent;
	public static event ResourceLoaded FailToLoadUrlPMResourceEvent;
	public static event ResourceLoaded FailToLoadPMResourceEvent;
	private void OnResourcesLoaded(PMResourceType type, string tag){
		if (PMResorcesLoadedEvent != null) {
			PMResorcesLoadedEvent(type, tag);
		}
	}
	private void OnFailToLoadUrlResource(PMResourceType type, string tag){
		if (FailToLoadUrlPMResourceEvent != null) {
			FailToLoadUrlPMResourceEvent(type, tag);
		}
	}
	
	private void OnFailToLoadResource(PMResourceType type, string tag){
		if (FailToLoadPMResourceEvent != null) {
			FailToLoadPMResourceEvent(type, tag);
		}
	}

	/// <summary>
	/// Created lazily on first access and parented under the PlatformPluginManager if one is found.
	/// The maps are created lazily by the methods that use them.
	/// </summary>
	public static PMResourcesManager Instance {
		get {
			if (instance == null) {
				var instanceGO = new GameObject();
				instance = instanceGO.AddComponent<PMResourcesManager>();
				instanceGO.name = "PMResourcesManager";
				instance.resourcesFromAssets = new HashSet<Texture2D>();

				var ppm = (PlatformPluginManager)FindObjectOfType(typeof(PlatformPluginManager));
				if (ppm != null) {
					instanceGO.transform.parent = ppm.transform;
				}
			}

			return PMResourcesManager.instance;
		}
	}

	public static UnityEngine.Texture2D GetResource(string tag) {
		return GetResource (PMResourceType.resources, tag);
	}

	/// <summary>
	/// Types other than bubbles and resources give null here; the same fallback gives false or does
	/// nothing in the methods below.
	/// </summary>
	public static UnityEngine.Texture2D GetResource(PMResourceType type, string tag) {
		switch (type) {
		case PMResourceType.bubbles:
				return Instance.getBubbleIcon (tag);
		case PMResourceType.resources:
				return Instance.getStandardResource (tag);
		}
		return null;
	}

	public static bool HaveResource(string tag){
		return HaveResource (PMResourceType.resources, tag);
	}

	public static bool HaveResource(PMResourceType type, string tag){
		switch (type) {
		case PMResourceType.bubbles:
			return Instance.haveBubbleIcon (tag);
		case PMResourceType.resources:
			return Instance.haveStandardResource (tag);
		}
		return false;
	}

	public static void ClearResource(string tag){
		ClearResource (PMResourceType.resources, tag);
	}

	public static void ClearResource(PMResourceType type, string tag){
		switch (type) {
		case PMResourceType.bubbles:
			Instance.clearBubbleResource(tag);
			break;
		case PMResourceType.resources:
			Instance.clearStandardResource(tag);			
			break;		
		}
		
	}

	public static void ClearResources(PMResourceType type){
		switch (type) {
		case PMResourceType.bubbles:
			Instance.clearBubbleResources();
			break;
		case PMResourceType.resources:
			Instance.clearStandardResources();
			break;		
		}
	}
	
	public static void ClearResources(){
		Instance.clearResources ();
	}

	public static void TryLoadResourceFromUrl(string tag, string url) {
		Instance.tryLoadResourceFromUrl (PMResourceType.resources ,tag, url);
	}
	
	public static void TryLoadResourceFromUrl(PMResourceType type, string tag, string url) {
		Instance.tryLoadResourceFromUrl (type, tag, url);
	}

	public static void TryLoadResourceFromPath(string tag, string path) {
		Instance.tryLoadResourceFromPath (PMResourceType.resources, tag, path);
	}
	
	public static void TryLoadResourceFromPath(PMResourceType type, string tag, string path) {
		Instance.tryLoadResourceFromPath (type, tag, path);
	}

	private void clearStandardResource(string tag) {
		if (resources == null) {
			resources = new Dictionary<string, Texture2D>();
		}
		
		if(resources.ContainsKey(tag)) {
			// Textures from Resources.Load are only untracked, because Destroy is meant for
			// runtime objects and not for assets; downloaded textures are destroyed to free them.
			if(!resourcesFromAssets.Contains(resources[tag])){
				Destroy(resources[tag]);
			} else {
				resourcesFromAssets.Remove(resources[tag]);
			}			
			resources.Remove(tag);
		}		
	}

	private void clearBubbleResource(string tag) {
		if (bubbleIcons == null) {
			bubbleIcons = new Dictionary<string, Texture2D>();
		}
		
		if(bubbleIcons.ContainsKey(tag)) {
			if(!resourcesFromAssets.Contains(bubbleIcons[tag])){
				Destroy(bubbleIcons[tag]);
			} else {
				resourcesFromAssets.Remove(bubbleIcons[tag]);
			}
			bubbleIcons.Remove(tag);
		}
	}

	private void clearStandardResources() {
		if (resources == null) {
			resources = new Dictionary<string, Texture2D>();
		}

		// Only resourcesFromAssets changes inside the loop, so the map being enumerated is cleared
		// afterwards rather than during the loop.
		foreach(var res in resources){
			if(!resourcesFromAssets.Contains(res.Value)){
				Destroy(res.Value);
			} else {
				resourcesFromAssets.Remove(res.Value);
			}
		}
		resources.Clear();
	}

	private void clearBubbleResources() {
		if (bubbleIcons == null) {
			bubbleIcons = new Dictionary<string, Texture2D>();
		}

		foreach(var res in bubbleIcons) {
			if(!resourcesFromAssets.Contains(res.Value)){
				Destroy(res.Value);
			} else {
				resourcesFromAssets.Remove(res.Value);
			}
		}
		bubbleIcons.Clear();
	}
	
	private void clearResources() {
		clearBubbleResources ();
		clearStandardResources ();
	}

	private bool haveBubbleIcon(string tag){
		if (bubbleIcons == null) {
			bubbleIcons = new Dictionary<string, Texture2D>();	
		}
		return bubbleIcons.ContainsKey(tag);
	}
	
	private bool haveStandardResource(string tag){
		if (resources == null) {
			resources = new Dictionary<string, Texture2D>();	
		}
		return resources.ContainsKey(tag);
	}

	private Texture2D getBubbleIcon(string tag){
		if (bubbleIcons == null) {
			bubbleIcons = new Dictionary<string, Texture2D>();	
		}
		if (bubbleIcons.ContainsKey(tag)) {
			return bubbleIcons[tag];
		}
		return null;
	}

	private Texture2D getStandardResource(string tag){
		if (resources == null) {
			resources = new Dictionary<string, Texture2D>();	
		}
		if (resources.ContainsKey(tag)) {
			return resources[tag];
		}
		return null;
	}

	/// <summary>
	/// Bubble icons by tag; created by the first method that touches it.
	/// </summary>
	private Dictionary<string, Texture2D> bubbleIcons;

	private Dictionary<string, Texture2D> resources;

	/// <summary>
	/// One set shared by both maps. Both clear paths check it, so a texture loaded from a path must
	/// be added here.
	/// </summary>
	private HashSet<Texture2D> resourcesFromAssets;

	/// <summary>
	/// Backs Instance; code that reads this field directly sees null until Instance has been used
	/// once.
	/// </summary>
	public static PMResourcesManager instance;

	private void tryLoadResourceFromUrl(PMResourceType type, string tag, string url)
	{
		// HaveResource also creates the map for this type, which LoadResource later adds to
		// without a null check.
		if (HaveResource (type,tag)) {
			OnResourcesLoaded(type, tag);
			return;
		}
		
		StartCoroutine (LoadResource (type, tag, url));
	}

	private void tryLoadResourceFromPath(PMResourceType type, string tag, string path)
	{
		if (HaveResource (type, tag)) {
			OnResourcesLoaded(type, tag);
			return;
		}
		// Resources.Load gives null for a missing path or for an asset that is not a texture, and
		// either case raises FailToLoadPMResourceEvent.
		Texture2D texture = Resources.Load(path) as Texture2D;
		if (texture == null) {
			OnFailToLoadResource(type, tag);
			return;
		}
		switch (type)
		{
		case PMResourceType.bubbles:
			// Add cannot meet a duplicate here, because HaveResource just returned false for this
			// tag and nothing runs in between.
			bubbleIcons.Add (tag, texture);
			break;
		case PMResourceType.resources:
			resources.Add(tag, texture);
			break;
		}
		// Recorded so that a later clear untracks the texture instead of destroying it.
		resourcesFromAssets.Add (texture);
		OnResourcesLoaded (type, tag);
	}

	private IEnumerator LoadResource(PMResourceType type, string tag, string url)
	{
		
		WWW iconSource = new WWW(url);
		if (PMLogger.DEBUG) {
			PMLogger.Log("DOwnload icon=" + url);
		}
		// The coroutine resumes once the request has finished, whether it succeeded or failed.
		yield return iconSource;

		// An empty error means success. A failure raises FailToLoadUrlPMResourceEvent, and nothing
		// is cached. A tag that another request cached meanwhile keeps that texture, as a cached
		// tag does, and this one is not taken from the request.
		if (iconSource.isDone && string.IsNullOrEmpty(iconSource.error))
		{
			switch (type)
			{
			case PMResourceType.bubbles:
				if (!bubbleIcons.ContainsKey(tag))
					bubbleIcons.Add(tag, iconSource.texture);
				break;
			case PMResourceType.resources:
				if (!resources.ContainsKey(tag))
					resources.Add(tag, iconSource.texture);
				break;
			}
			OnResourcesLoaded(type, tag);
		}
		else
		{
			Debug.LogWarning("WARNING PMResourcesManager : problem with connections");
			OnFailToLoadUrlResource(type, tag);
		}
		// The request is disposed on both outcomes, after its texture has been read.
		iconSource.Dispose();
	}
}
