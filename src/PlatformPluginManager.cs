using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GARRILIA.Params;

/// <summary>
/// The start: the game puts it in its first scene. It reads the parameters and creates the providers
/// manager, which asks it to start each provider in turn.
/// </summary>
public class PlatformPluginManager : MonoBehaviour
{
	private PMProvidersManager providersManager;

	void Awake()
	{
		TextAsset localParameters = Resources.Load("PluginManager/common/pm_local_parameters") as TextAsset;
		PluginManager.localParameters = PluginManager.ParseParameters(localParameters.text);

		providersManager = new GameObject("PMProvidersManager").AddComponent<PMProvidersManager>();
		providersManager.Initialize(transform, new PMBannersMechanism(), this);
		providersManager.StartListenForConsentsChange();
		StartCoroutine(LoadRemoteParameters());
	}

	/// <summary>
	/// A download that fails leaves the remote parameters empty, and the start goes on.
	/// </summary>
	IEnumerator LoadRemoteParameters()
	{
		PluginManager.remoteParameters = new Dictionary<string, string>();
		string xmlUrl = PluginManager.GetLocalParameter(Parameters.XmlUrl);
		if (xmlUrl != "")
		{
			WWW remoteParameters = new WWW(xmlUrl);
			yield return remoteParameters;
			if (string.IsNullOrEmpty(remoteParameters.error))
				PluginManager.remoteParameters = PluginManager.ParseParameters(remoteParameters.text);
			else
				Debug.LogWarning("PlatformPluginManager : remote parameters not loaded: " + remoteParameters.error);
			remoteParameters.Dispose();
		}
		AdSequenceReader.ReadSequence();
		providersManager.PluginManagerIsStarted();
	}

	/// <summary>
	/// Adds the component named data.className on a new child object, applies the enable flags of the
	/// data and registers it under its tag.
	/// </summary>
	public void InitProvider(string tag, PMProvider data)
	{
		if (!data.HaveAllFields())
			return;

		Type providerType = AppDomain.CurrentDomain.GetAssemblies()
			.Select(assembly => assembly.GetType(data.className))
			.First(type => type != null);
		GameObject providerGO = new GameObject(tag);
		providerGO.transform.parent = transform;
		IProvider provider = (IProvider)providerGO.AddComponent(providerType);

		provider.IsProviderEnable = data.enableAds;
		if (provider is IVideoAds)
			(provider as IVideoAds).IsVideoEnable = data.enableVideo;
		if (provider is IBannerProvider)
			(provider as IBannerProvider).IsBannerEnable = data.enableBanners;
		providersManager.Add(tag, provider);
	}
}
