/*
 * A serializable description of one provider: its tag, names, keys, load priority and switches for
 * ads, video and banners. The constructor gives empty strings and arrays, on_idle priority and all
 * three switches on. HaveAllFields reports false when tag, providerName or className is null or
 * empty, or when either array is null.
 */
using System;

using UnityEngine;

[System.Serializable]
public class PMProvider
{
	public	string tag;
	public string providerName;
	public string className;
	public PMProviderPriority priority;
	public PMProviderType type;
    public string[] keys;
    public string[] alternativeTag;
	public bool useInMediation;
	public bool enableAds;
	public bool enableVideo;
	public bool enableBanners;

	/// <summary>
	/// Marks a description as already queued for start, so it is not queued twice.
	/// </summary>
	public bool waitForInit;

	public PMProvider(){
		tag = "";
		providerName = "";
		className = "";
		priority = PMProviderPriority.on_idle;
		type = PMProviderType.ad;
		keys = new string[0];
		alternativeTag = new string[0];
		waitForInit = false;
		useInMediation = false;
		enableAds = true;
		enableVideo = true;
		enableBanners = true;
	}
	
	public bool HaveAllFields(){
		if (string.IsNullOrEmpty(tag)) {
			return false;
		}
		if (string.IsNullOrEmpty(providerName)){
			return false;
		}
		if (string.IsNullOrEmpty(className)) {
			return false;
		}
		if (keys == null) {
			return false;
		}
		if (alternativeTag == null) {
			return false;
		}
		return true;
	}


}
