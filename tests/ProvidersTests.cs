/*
 * Starts the plug-in as a game would and watches, frame by frame, which ad and analytics providers
 * appear in the providers manager and when. A stub HTTP server can serve remote parameters from a
 * folder. Without the server the download fails, and the local queue and the 1.5 s default
 * interval apply. Consent answers, the game state and the frame rate gate the starts.
 * RunAndRecordStarts turns the manager's growing provider set into an ordered list of start times,
 * which the tests compare against expected tags and spacing. Other tests call Add, InitProvider
 * and the Exclude methods directly to check duplicate tags, missing fields and exclusions before
 * and after a start.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using UnityEngine;
using Xunit;

public class ProvidersTests : SceneTest
{
    /// <summary>
    /// Set only when a test asks for the server; Dispose closes it so the listener does not stay
    /// open into the next test.
    /// </summary>
    private HttpListener server;

    public override void Dispose()
    {
        if (server != null)
            server.Close();
        base.Dispose();
    }

    /// <summary>Starts the plug-in as a game does; with the server, its remote parameters download.</summary>
    private PMProvidersManager StartPlugin(bool withServer, string wwwRoot = null)
    {
        if (withServer)
            server = StubServer.Start(wwwRoot ?? Path.Combine(AppContext.BaseDirectory, "www"));
        // The PlatformPluginManager brings the providers manager into the scene, so the manager is
        // looked up there rather than constructed.
        new GameObject("PlatformPluginManager").AddComponent<PlatformPluginManager>();
        return (PMProvidersManager)UnityEngine.Object.FindObjectOfType(typeof(PMProvidersManager));
    }

    private static void Consent(bool advertisements = true, bool analytics = true)
    {
        // Both consent answers must be given before any provider starts, as the consent test
        // shows.
        ConsentManager.Instance.SetConsent(ConsentType.advertisements, advertisements);
        ConsentManager.Instance.SetConsent(ConsentType.analytics, analytics);
    }

    /// <summary>Runs frames and gives the providers that started, in order, with the time each started.</summary>
    private static List<KeyValuePair<string, float>> RunAndRecordStarts(PMProvidersManager manager, float seconds, float frame = 1f / 60f)
    {
        List<KeyValuePair<string, float>> starts = new List<KeyValuePair<string, float>>();
        // Tags already present are seeded into the set so only new ones are recorded. HashSet.Add
        // returns false for a known tag, so each tag gets one entry, stamped with the time of the
        // frame in which it first appeared.
        HashSet<string> before = new HashSet<string>(manager.GetProviders().Keys);
        // Loops until realtime passes the end; at the default 1/60 s per frame, 6 seconds is about
        // 360 frames.
        for (float end = Time.realtimeSinceStartup + seconds; Time.realtimeSinceStartup < end;)
        {
            Host.RunFrame(frame);
            foreach (string tag in manager.GetProviders().Keys)
                if (before.Add(tag))
                    starts.Add(new KeyValuePair<string, float>(tag, Time.realtimeSinceStartup));
        }
        return starts;
    }

    private static string[] Tags(List<KeyValuePair<string, float>> starts)
    {
        return starts.Select(start => start.Key).ToArray();
    }

    private static void AssertApart(List<KeyValuePair<string, float>> starts, float seconds)
    {
        // Checks each gap between consecutive starts. The 0.1 s slack allows a few frames of
        // spread, e.g. starts at 1.00 and 2.05 pass for a one second interval.
        for (int i = 1; i < starts.Count; i++)
            Assert.InRange(starts[i].Value - starts[i - 1].Value, seconds, seconds + 0.1f);
    }

    [Fact]
    public void PlatformPluginManagerStartsTheProvidersOneAtATimeInTheRemoteQueueOrder()
    {
        PMProvidersManager manager = StartPlugin(withServer: true);
        Consent();
        List<KeyValuePair<string, float>> starts = RunAndRecordStarts(manager, 6f);

        // With the server, the remote queue sets this order and the starts come one second apart,
        // against 1.5 s without it.
        Assert.Equal(new[] { "AN", "AD2", "AD1", "ST" }, Tags(starts));
        AssertApart(starts, 1f);
        // The indexer returns the live provider, whose flags show which ad formats were switched
        // on.
        StubAdsProvider ad2 = Assert.IsType<StubAdsProvider>(manager["AD2"]);
        Assert.True(ad2.IsProviderEnable);
        Assert.True(ad2.IsVideoEnable);
        Assert.False(ad2.IsBannerEnable);
        Assert.IsType<StubAnalyticsProvider>(manager["AN"]);
        Assert.True(manager.ContainsKey("ST"));
        // Providers are placed beside the manager, under the same parent.
        Assert.Same(manager.transform.parent, ad2.transform.parent);
    }

    [Fact]
    public void AFailedDownloadLeavesTheRemoteParametersEmptyAndTheLocalQueueGivesTheOrder()
    {
        PMProvidersManager manager = StartPlugin(withServer: false);
        Consent();
        List<KeyValuePair<string, float>> starts = RunAndRecordStarts(manager, 7f);

        // A failed download leaves the parameter as an empty string, not null.
        Assert.Equal("", PluginManager.GetRemoteParameter("PM_PROVIDER_QUEUE"));
        Assert.Equal(new[] { "AN", "AD1", "ST", "AD2" }, Tags(starts));
        AssertApart(starts, 1.5f);
    }

    [Fact]
    public void ARemoteInitTimeOfZeroOrLessKeepsTheDefaultInterval()
    {
        // A temporary root serves a parameters file that sets only PM_PROVIDER_INIT_TIME to 0,
        // with no queue, so the local order applies.
        string root = Directory.CreateTempSubdirectory().FullName;
        File.WriteAllText(Path.Combine(root, "pm_remote_parameters.xml"),
            "<parameters><PM_PROVIDER_INIT_TIME>0</PM_PROVIDER_INIT_TIME></parameters>");
        PMProvidersManager manager = StartPlugin(withServer: true, root);
        Consent();
        List<KeyValuePair<string, float>> starts = RunAndRecordStarts(manager, 7f);
        Directory.Delete(root, true);

        // The value 0 did arrive, yet the starts keep the 1.5 s default interval.
        Assert.Equal("0", PluginManager.GetRemoteParameter("PM_PROVIDER_INIT_TIME"));
        Assert.Equal(new[] { "AN", "AD1", "ST", "AD2" }, Tags(starts));
        AssertApart(starts, 1.5f);
    }

    [Fact]
    public void AdsOutsideTheSequenceAndOnDemandOnesStartOnlyWhenAskedForAndNeverOnesNotAtAll()
    {
        PMProvidersManager manager = StartPlugin(withServer: false);
        Consent();
        RunAndRecordStarts(manager, 7f);
        // After the sequence only the four queued providers exist.
        Assert.Equal(new[] { "AN", "AD1", "ST", "AD2" }, manager.GetProviders().Keys);

        // Lookups of AD3 and VID return nothing at once, yet both start during the next run, in
        // that order. OFF and an unknown tag never appear.
        Assert.Null(manager["AD3"]);
        Assert.False(manager.ContainsKey("VID"));
        Assert.Null(manager["OFF"]);
        Assert.Null(manager["UNKNOWN"]);
        Assert.Equal(new[] { "AD3", "VID" }, Tags(RunAndRecordStarts(manager, 4f)));
        // VID starts on demand without video enabled.
        Assert.False(((StubAdsProvider)manager["VID"]).IsVideoEnable);
    }

    [Fact]
    public void NoProviderStartsWithoutEveryConsentAnswerNorDuringShowStartNorAtALowFrameRate()
    {
        PMProvidersManager manager = StartPlugin(withServer: false);
        // Only one consent answer is given, so nothing starts in three seconds.
        ConsentManager.Instance.SetConsent(ConsentType.advertisements, true);
        Assert.Empty(RunAndRecordStarts(manager, 3f));

        // An answer of false still counts as an answer; now only the showStart state holds the
        // starts back.
        ConsentManager.Instance.SetConsent(ConsentType.analytics, false);
        PluginManager.SetGameState(PluginManagerState.showStart);
        Assert.Empty(RunAndRecordStarts(manager, 3f));

        PluginManager.SetGameState(PluginManagerState.normal);
        // Back in the normal state, frames of 1/20 s still start nothing.
        Assert.Empty(RunAndRecordStarts(manager, 3f, 1f / 20f));

        // At 60 frames a second AN starts within 1.6 s, just over the 1.5 s interval.
        Assert.Equal("AN", Tags(RunAndRecordStarts(manager, 1.6f)).First());
    }

    [Fact]
    public void ExclusionsWorkBeforeAndAfterAProviderStarts()
    {
        PMProvidersManager manager = StartPlugin(withServer: false);
        // Exclusions made before consent: AD2 never starts, while AD1 starts with its ad, video
        // and banner flags all off.
        manager.ExcludeProvider("AD2");
        manager.ExcludeAdProvider("AD1");
        manager.ExcludeVideoProvider("AD1");
        manager.ExcludeBannerProvider("AD1");
        Consent();
        Assert.Equal(new[] { "AN", "AD1", "ST" }, Tags(RunAndRecordStarts(manager, 7f)));
        Assert.Null(manager["AD2"]);
        StubAdsProvider ad1 = (StubAdsProvider)manager["AD1"];
        Assert.False(ad1.IsProviderEnable);
        Assert.False(ad1.IsVideoEnable);
        Assert.False(ad1.IsBannerEnable);

        Assert.Null(manager["AD3"]);
        // After the lookup of AD3 above, two seconds of frames start it. The exclusions below then
        // switch off its flags on the live instance.
        RunAndRecordStarts(manager, 2f);
        StubAdsProvider ad3 = (StubAdsProvider)manager["AD3"];
        manager.ExcludeAdProvider("AD3");
        manager.ExcludeVideoProvider("AD3");
        manager.ExcludeBannerProvider("AD3");
        Assert.False(ad3.IsProviderEnable);
        Assert.False(ad3.IsVideoEnable);
        Assert.False(ad3.IsBannerEnable);

        // Excluding a started provider removes it from lookup, and no new start follows.
        manager.ExcludeProvider("ST");
        Assert.Null(manager["ST"]);
        Assert.Empty(RunAndRecordStarts(manager, 2f));

        // VID is asked for and then excluded, so it never starts.
        Assert.Null(manager["VID"]);
        manager.ExcludeProvider("VID");
        Assert.Empty(RunAndRecordStarts(manager, 2f));
    }

    [Fact]
    public void AConsentChangeReachesAdProvidersAsAdvertisementsAndTheOthersAsAnalytics()
    {
        PMProvidersManager manager = StartPlugin(withServer: false);
        Consent();
        RunAndRecordStarts(manager, 7f);
        StubAdsProvider ads = (StubAdsProvider)manager["AD1"];
        StubAnalyticsProvider analytics = (StubAnalyticsProvider)manager["ST"];

        // Ad providers follow the advertisements answer and the analytics stub follows the
        // analytics answer, each updated without running a frame.
        Consent(advertisements: false, analytics: true);
        Assert.False(ads.Consent);
        Assert.True(analytics.Consent);
        Consent(advertisements: true, analytics: false);
        Assert.True(ads.Consent);
        Assert.False(analytics.Consent);
    }

    [Fact]
    public void AddKeepsTheFirstProviderOfATagAndHandsBannerProvidersToTheBanners()
    {
        PMBannersMechanism banners = new PMBannersMechanism();
        PMProvidersManager manager = new GameObject("PMProvidersManager").AddComponent<PMProvidersManager>();
        // Set up by hand with only a banners mechanism, outside the plug-in start.
        manager.Initialize(null, banners, null);
        StubAdsProvider first = new GameObject("first").AddComponent<StubAdsProvider>();

        manager.Add("ADS", first);
        // A second Add under the same tag is ignored, and the first provider stays.
        manager.Add("ADS", new GameObject("second").AddComponent<StubAdsProvider>());
        manager.Add("AN", new GameObject("analytics").AddComponent<StubAnalyticsProvider>());

        Assert.Same(first, manager.GetProviders()["ADS"]);
        // Only the ads provider reaches the banners; the analytics provider is not passed on.
        Assert.Equal(new[] { "ADS" }, banners.bannerProviders.Keys);
        Assert.Same(first, banners.bannerProviders["ADS"]);
    }

    [Fact]
    public void InitProviderSkipsDataThatLacksAField()
    {
        PMProvidersManager manager = StartPlugin(withServer: false);
        PlatformPluginManager ppm = (PlatformPluginManager)UnityEngine.Object.FindObjectOfType(typeof(PlatformPluginManager));
        // Each of the first three calls lacks one field: keys null, then alternativeTag null, then
        // an empty providerName.
        PMProvider data = new PMProvider { tag = "X", providerName = "X network", className = "StubAdsProvider", keys = null };

        ppm.InitProvider("X", data);
        data.keys = new string[0];
        data.alternativeTag = null;
        ppm.InitProvider("X", data);
        data.alternativeTag = new string[0];
        data.providerName = "";
        ppm.InitProvider("X", data);
        Assert.False(manager.GetProviders().ContainsKey("X"));

        data.providerName = "X network";
        // With every field filled, the provider is created as the StubAdsProvider that className
        // names.
        ppm.InitProvider("X", data);
        Assert.IsType<StubAdsProvider>(manager.GetProviders()["X"]);
    }
}
