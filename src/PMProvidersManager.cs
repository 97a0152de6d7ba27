/*
 * Keeps a registry of started providers by tag, plus the provider descriptions loaded from a JSON
 * resource, and starts providers one at a time through PlatformPluginManager. Initialize loads the
 * descriptions and creates the FPS and memory counters. PluginManagerIsStarted reads the remote
 * settings, queues unstarted on_start and on_idle providers, orders the waiting list and runs the
 * PluginsInitializator coroutine. Looking up an unstarted known tag through the indexer or
 * ContainsKey queues that provider. Started providers enter the registry through Add.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using UnityEngine;
using GARRILIA.Testing.Counters;

public class PMProvidersManager : MonoBehaviour, IEnumerable
{
    /// <summary>
    /// Set by Initialize; while it is null, IsAlternativeTag returns false for every tag.
    /// </summary>
    private static PMProvidersManager instance;

    /// <summary>
    /// Started providers by tag; entries arrive through Add and leave through ExcludeProvider.
    /// </summary>
    private Dictionary<string, IProvider> providers;

    /// <summary>
    /// Descriptions by tag; LoadProvidersData replaces the whole dictionary, so changes made to its
    /// entries are lost on reload.
    /// </summary>
    Dictionary<string, PMProvider> providersData;
    /// <summary>
    /// Drained ahead of providerToInit by the initializator.
    /// </summary>
    List<PMProvider> providerToInitOnStart;
    /// <summary>
    /// The waiting list: on_idle entries go in at the front and on_demand entries at the back, and
    /// SortProvidersWaitingList then reorders it.
    /// </summary>
    List<PMProvider> providerToInit;

    /// <summary>
    /// Tags in the order they should start; SortProvidersWaitingList drops tags that have no
    /// waiting entry.
    /// </summary>
    List<string> providersQueue;

	PMBannersMechanism bannersMechanism;
	PlatformPluginManager ppm;

    /// <summary>
    /// The minimum number of seconds between two provider starts; PluginManagerIsStarted can
    /// replace it with a positive PM_PROVIDER_INIT_TIME.
    /// </summary>
    private float timeOfPluginsInit = 1.5f;

    float lastPluginInitialization;

    bool isInitializatorOn;

    bool providersDataWasChanged = false;

    public void Initialize(Transform parent, PMBannersMechanism bannersMechanism, PlatformPluginManager ppm)
    {
        instance = this;
		this.bannersMechanism = bannersMechanism;
        if (parent != null)
            transform.parent = parent;

        providers = new Dictionary<string, IProvider>();

        providerToInit = new List<PMProvider>();
        providerToInitOnStart = new List<PMProvider>();
        this.ppm = ppm;
        var fpsCountGO = new GameObject("FPSCounter", typeof(FPSCounter));
        fpsCountGO.GetComponent<FPSCounter>().Initialize(transform);

        var memCountGO = new GameObject("MemCounter", typeof(MemoryCounter));
        memCountGO.transform.parent = transform;
        // Starting the timer here means the first provider start waits a full interval after
        // Initialize.
        lastPluginInitialization = Time.realtimeSinceStartup;
        LoadProvidersData();
    }

    public void StartListenForConsentsChange()
    {
        ConsentManager.Instance.ConsentsReadyEvent += ConsentChange;
    }

    void ConsentChange()
    {
        // Ad, banner and video providers follow the advertisements consent, and every other
        // IConsent provider follows the analytics consent; providers without IConsent are skipped.
        foreach (var provider in providers)
        {
            if (provider.Value is IConsent)
            {
                if(provider.Value is IBannerProvider || provider.Value is IAdsProvider || provider.Value is IVideoAds)
                    (provider.Value as IConsent).ChangeConsent(ConsentManager.Instance.HasConsent(ConsentType.advertisements));
                else
                    (provider.Value as IConsent).ChangeConsent(ConsentManager.Instance.HasConsent(ConsentType.analytics));
            }
        }
    }

    public IProvider this[string providerTag]
    {
        get
        {
            // For a tag that is known but not started, this only queues the provider and starts
            // the initializator if it is not already running. The caller gets null now and has to
            // ask again after the provider has been added.
            if (providers.ContainsKey(providerTag))
                return providers[providerTag];
            else
            {
                if(providersData.ContainsKey(providerTag))
                {
                    PutNewProviderToWaitingList(providersData[providerTag]);
                    if (!isInitializatorOn)
                        StartCoroutine(PluginsInitializator());
                }
            }
            return null;
        }
    }

    public bool ContainsKey(string providerTag)
    {
        if(!providers.ContainsKey(providerTag))
        {
            if (providersData.ContainsKey(providerTag))
            {
                PutNewProviderToWaitingList(providersData[providerTag]);
                if (!isInitializatorOn)
                    StartCoroutine(PluginsInitializator());
            }
        }
        // Still false for a tag that was just queued.
        return providers.ContainsKey(providerTag);
    }

    public void Add(string providerTag, IProvider provider)
    {
        // A repeated tag is ignored, so the first provider is kept and the banners mechanism is
        // not told again.
        if (!providers.ContainsKey(providerTag))
		{
            providers.Add(providerTag, provider);

			if(provider is IBannerProvider) {
				bannersMechanism.AdProvider(providerTag, provider as IBannerProvider);
			}
		}
    }

	public void PluginManagerIsStarted()
	{
		if (PM.Utils.PMLogger.DEBUG) {
			PM.Utils.PMLogger.Log("PluginManagerIsStarted ");
		}
        if (providersDataWasChanged)     
            LoadProvidersData();

        if (providerToInit == null)
            providerToInit = new List<PMProvider>();

        // A missing, unparsable or non-positive value keeps the current interval, which is 1.5
        // seconds unless changed.
        if (PluginManager.GetRemoteParameter("PM_PROVIDER_INIT_TIME") != "") {
            float value;
            if (float.TryParse(PluginManager.GetRemoteParameter("PM_PROVIDER_INIT_TIME"), NumberStyles.Float, CultureInfo.InvariantCulture, out value)) {
                if (value > 0f) {
                    timeOfPluginsInit = value;
                }
            }
        }


        // A remote queue overrides the local one. Entries are tags separated by ';' with empties
        // and repeats dropped, so "A;;B;A" gives [A, B].
        string queue = null;
        if (PluginManager.GetRemoteParameter("PM_PROVIDER_QUEUE") != "")
        {
            queue = PluginManager.GetRemoteParameter("PM_PROVIDER_QUEUE");
        }
        else if (PluginManager.GetLocalParameter("PM_PROVIDER_QUEUE") != "")
        {
            queue = PluginManager.GetLocalParameter("PM_PROVIDER_QUEUE");
        }
        if (queue != null)
        {
            providersQueue = new List<string>(queue.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Distinct());
        }
        else
        {
            providersQueue = new List<string>();
        }

        //Ускорение запуска (не ожидание провайдера при запуске-initBlocker)
        foreach(var provider in providersData)
        {
            // Providers already started are skipped. on_demand and never entries stay unqueued
            // here; on_demand entries wait until they are asked for.
            if (!providers.ContainsKey(provider.Key))
            {
                if (provider.Value.priority == PMProviderPriority.on_start)
                {
                    PutNewProviderToStartList(provider.Value);
                }
                else if (provider.Value.priority == PMProviderPriority.on_idle)
                {
                    PutNewProviderToWaitingList(provider.Value);
                }
            }
        }

        // Sorting after queuing lets the configured order apply to every on_idle entry just added.
        SortProvidersWaitingList();
        if (!isInitializatorOn)
            StartCoroutine(PluginsInitializator());
        
    }

	/// <summary>
	/// Removes the tag from the registry, the descriptions and the first matching entry of each
	/// queue. Because the description is gone, later lookups no longer queue it.
	/// </summary>
	public void ExcludeProvider(string pluginTag)
	{
		if (providers.ContainsKey(pluginTag))
		{
            providers.Remove(pluginTag);
		}

        if(providersData.ContainsKey(pluginTag))
        {
            providersData.Remove(pluginTag);
        }

		for(int i = 0; i < providerToInitOnStart.Count; i++)
		{
			if (providerToInitOnStart[i].tag == pluginTag) {
				providerToInitOnStart.RemoveAt(i);
				break;
			}
        }

        for(int i = 0; i != providerToInit.Count; ++i)
        {
            if (providerToInit[i].tag == pluginTag)
            {
                providerToInit.RemoveAt(i);
                break;
            }
        }
	}
    /// <summary>
    /// For a started provider this disables it as a whole. Otherwise it only clears enableAds in
    /// the description, which is passed to ppm.InitProvider when the provider starts.
    /// </summary>
    public void ExcludeAdProvider(string pluginTag)
    {
        if (providers.ContainsKey(pluginTag))
        {
            providers[pluginTag].IsProviderEnable = false;
        }
        else if (providersData.ContainsKey(pluginTag))
        {
            providersData[pluginTag].enableAds = false;
        }
    }

    /// <summary>
    /// A started provider that is not IVideoAds is left unchanged, and so is its description.
    /// </summary>
    public void ExcludeVideoProvider(string pluginTag)
    {
        if (providers.ContainsKey(pluginTag))
        {
            if (providers[pluginTag] is IVideoAds)                
                (providers[pluginTag] as IVideoAds).IsVideoEnable = false;
            
        }else if (providersData.ContainsKey(pluginTag))
        {
            providersData[pluginTag].enableVideo = false;
        }
    }

    public void ExcludeBannerProvider(string pluginTag)
    {
        if (providers.ContainsKey(pluginTag))
        {
            if (providers[pluginTag] is IBannerProvider)
                (providers[pluginTag] as IBannerProvider).IsBannerEnable = false;
        }else if (providersData.ContainsKey(pluginTag))
        {
            providersData[pluginTag].enableBanners = false;
        }

    }

    /// <summary>
    /// Returns the live dictionary, so changes made by callers affect lookups and queuing here.
    /// </summary>
    public Dictionary<string, PMProvider> GetProvidersData()
    {
        return providersData;
    }
    public Dictionary<string, IProvider> GetProviders()
    {
        return providers;
    }

    /// <summary>
    /// Кладем в список на старт без ожидания.
    /// </summary>
    /// <param name="provider">Provider.</param>
    void PutNewProviderToStartList(PMProvider provider)
    {
        if (providerToInitOnStart == null)
            providerToInitOnStart = new List<PMProvider>();
        // The mark stops PutNewProviderToWaitingList from also queuing this provider.
        provider.waitForInit = true;
        providerToInitOnStart.Add(provider);
    }

    void PutNewProviderToWaitingList(PMProvider provider)
    {
        if (providerToInit == null)
            providerToInit = new List<PMProvider>();

        // never providers are not queued, and a provider already marked waitForInit is not added
        // twice.
        if (provider.priority == PMProviderPriority.never)
            return;
        if (!provider.waitForInit)
        {
            //Провайдер инициализируется на onIdle
            if (provider.priority == PMProviderPriority.on_idle)
            {
                provider.waitForInit = true;
                // Idle, idle, demand arriving as A, B, C gives [B, A, C]: each on_idle entry jumps
                // to the front, and on_demand entries wait behind every idle one.
                providerToInit.Insert(0, provider);
            }
            //Провайдер инициализируется onDemand
            else if (provider.priority == PMProviderPriority.on_demand)
            {
                provider.waitForInit = true;
                providerToInit.Add(provider);
            }
        }
    }

    void SortProvidersWaitingList()
    {
        if (providersQueue.Count > 0)
        {
            // Puts each queued tag at the position of its index. With queue [B, C] and list [A, B,
            // C], B moves to 0 and then C to 1, giving [B, C, A].
            for (int i = 0; i < providersQueue.Count; i++)
            {
                // SingleOrDefault throws if two waiting entries share a tag, so the waiting list
                // must hold each tag once.
                var pr = providerToInit.Where(prov => prov.tag == providersQueue[i]).SingleOrDefault();
                if(pr == null)
                {
                    // A tag with no waiting entry is dropped and i steps back, so queue indexes
                    // stay aligned with list positions.
                    providersQueue.RemoveAt(i);
                    i--;
                    continue;
                }
                // i is always inside the list here, because each kept queue tag is distinct and
                // matches its own waiting entry.
                if (pr != null && providerToInit[i] != pr)
                {
                    providerToInit.Remove(pr);
                    providerToInit.Insert(i, pr);
                }
            }
        }

        // Ad providers whose tag is not in AdSequenceReader.usedTags are collected first and
        // removed afterwards, so the index loop does not skip entries. They are no longer queued,
        // so asking for one queues it again.
        var outsideSequence = new List<PMProvider>();
        for (int i = 0; i < providerToInit.Count; i++)
        {
            if (!AdSequenceReader.usedTags.Contains(providerToInit[i].tag) && providerToInit[i].type == PMProviderType.ad)
            {              
                outsideSequence.Add(providerToInit[i]);                
            }
        }
        
        foreach (var item in outsideSequence)
        {
            item.waitForInit = false;
            providerToInit.Remove(item);
        }
        
    }

    void LoadProvidersData()
    {
        providersData = new Dictionary<string, PMProvider>();
        // The editor reads pm_editor_providers_data, and every player build reads
        // pm_android_providers_data.
        string os = "editor";
        if (!Application.isEditor)
            os = "android";

        TextAsset providerDataJSON = Resources.Load("PluginManager/common/pm_" + os + "_providers_data") as TextAsset;         

        var data = PMSerializer.Deserialize<List<PMProvider>>(providerDataJSON.text);

        for (int i = 0; i != data.Count; ++i)        
        {
            // When tags repeat, the first description in the file wins.
            if(!providersData.ContainsKey(data[i].tag))
                providersData.Add(data[i].tag, data[i]);
        }
    }

    /// <summary>
    /// Only one instance runs, guarded by isInitializatorOn. Each pass waits for the end of the
    /// frame. It starts at most one provider, and only outside showStart, with consents ready and
    /// the interval elapsed. on_start entries go first. An entry excluded during the wait is not
    /// started.
    /// </summary>
    IEnumerator PluginsInitializator()
    {
        isInitializatorOn = true;
        // The minimum current FPS needed to start a provider. A value of zero or less switches to
        // the relative test further below.
        float FPS = 27f;
        float remoteFPS;

        // A value that does not parse keeps the default.
        if (PluginManager.GetRemoteParameter("PM_PROVIDER_INIT_FPS") != "" &&
            float.TryParse(PluginManager.GetRemoteParameter("PM_PROVIDER_INIT_FPS"), NumberStyles.Float, CultureInfo.InvariantCulture, out remoteFPS))
            FPS = remoteFPS;

        while (providerToInit.Count > 0 || providerToInitOnStart.Count > 0)
        {

            yield return new WaitForEndOfFrame();
            if (PluginManager.GetGameState() != PluginManagerState.showStart &&
                ConsentManager.Instance.ConsentsReady &&
                Time.realtimeSinceStartup - lastPluginInitialization > timeOfPluginsInit)
            {
                // The timer resets on every eligible pass, even when the FPS test then fails, so a
                // low frame rate delays the next try by a full interval.
                lastPluginInitialization = Time.realtimeSinceStartup;
                // Without an FPSCounter instance nothing starts, and the loop keeps waiting.
                if (FPSCounter.Instance != null)
                {
                    if (FPS > 0f)
                    {

                        if (FPSCounter.Instance.Fps >= FPS)
                        {
                            if (providerToInitOnStart.Count > 0)
                            {
                                ppm.InitProvider(providerToInitOnStart[0].tag, providerToInitOnStart[0]);
                                providerToInitOnStart.RemoveAt(0);
                            }
                            else if (providerToInit.Count > 0)
                            {
                                ppm.InitProvider(providerToInit[0].tag, providerToInit[0]);
                                providerToInit.RemoveAt(0);
                            }
                        }
                    }
                    else
                    {
                        // Starts a provider when the current FPS is above the average minus a
                        // quarter of the gap between average and minimum. With average 60 and
                        // minimum 40 the current FPS must exceed 55.
                        if (FPSCounter.Instance.AverageFPS - (FPSCounter.Instance.AverageFPS - FPSCounter.Instance.MinFPS) * 0.25f < FPSCounter.Instance.Fps)
                        {
                            if (providerToInitOnStart.Count > 0)
                            {
                                ppm.InitProvider(providerToInitOnStart[0].tag, providerToInitOnStart[0]);
                                providerToInitOnStart.RemoveAt(0);
                            }
                            else if (providerToInit.Count > 0)
                            {
                                ppm.InitProvider(providerToInit[0].tag, providerToInit[0]);
                                providerToInit.RemoveAt(0);
                            }
                        }
                    }
                }
            }
        }

        // Lets a later lookup or PluginManagerIsStarted begin a new run.
        isInitializatorOn = false;
    }

    public IEnumerator GetEnumerator()
    {
        // Yields the registry's KeyValuePair entries of tag and started provider.
        return providers.GetEnumerator();
    }

    /// <summary>
    /// True for any tag without a description, as long as the manager exists and the tag is not
    /// "AA".
    /// </summary>
    public static bool IsAlternativeTag(string providerTag)
    {
        if(providerTag == "AA")
        {
            return false;
        }

        if(instance == null)
        {
            return false;
        }

        if(instance.providersData.ContainsKey(providerTag))
        {
            return false;
        }
        return true;
    }
}
