/*
 * Keeps two static lists of app entries, one for apps and one for banners. Each list is created on
 * its first add, and ClearMGAppList empties it and sets it back to null. Every entry stores its
 * icon's resource name as a prefix joined to its app id, and the prefix depends on the list the
 * entry goes into.
 */
using System.Collections.Generic;
using UnityEngine;

public class PMMGAppList {
	public static List<PMMGAppInfo> mgAppList;
	public static List<PMMGAppInfo> mgBannerList;
	
	const string II_PREFIX = "PMII_";
	const string IB_PREFIX = "PMMGB_";
	
	public static void ClearMGAppList(){
		if (mgAppList != null)        	
			mgAppList.Clear ();
		if (mgBannerList != null)
			mgBannerList.Clear ();
		mgAppList = null;
		mgBannerList = null;
	}
	
	public static void AddMGApp(string appid, int priority, string title, string text, float rating){
		if (mgAppList == null)
			mgAppList = new List<PMMGAppInfo> ();
		PMMGAppInfo app = new PMMGAppInfo (appid, priority, title, text, rating, II_PREFIX);
		mgAppList.Add (app);
	}
	
	public static void AddMGBanner(string appid, int priority, float rating){
		if (mgBannerList == null)
			mgBannerList = new List<PMMGAppInfo> ();
		// Banners are stored with an empty title and text, so only the id, priority, rating and
		// icon name carry data.
		PMMGAppInfo banner = new PMMGAppInfo (appid, priority, "", "", rating, IB_PREFIX);
		mgBannerList.Add (banner);
	}
}

public class PMMGAppInfo{
	public string appId;
	public string iconInResources;
	public int priority;
	public string title;
	public string text;
	public float rating;

	public PMMGAppInfo(string appid, int priority,string title, string text,float rating, string prefix)
	{
		this.appId = appid;
		// For appid "x" added through AddMGApp, this gives "PMII_x", and through AddMGBanner it
		// gives "PMMGB_x".
		this.iconInResources = prefix + appid;
		this.priority = priority;
		this.title = title;
		this.text = text;
		this.rating = rating;
	}
	
	public void SetPriority(int priority){
	    this.priority = priority;
	}
	}
