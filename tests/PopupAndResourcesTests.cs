using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PM.Utils;
using UnityEngine;
using Xunit;

public class PopupTests : SceneTest
{
    /// <summary>
    /// Records every popup event in the order raised, so a test can assert the whole sequence, e.g.
    /// disabled, then enabled, then the click.
    /// </summary>
    private readonly List<string> events = new List<string>();

    private PMPopup ShowPopup()
    {
        PMPopup popup = new GameObject("PMPopup").AddComponent<PMPopup>();
        popup.DisableAllTouchesEvent += () => events.Add("disabled");
        popup.EnableAllTouchesEvent += () => events.Add("enabled");
        popup.ClickButtonEvent += button => events.Add("clicked " + button);
        // Initialize runs before ShowPMPopup, and one frame is then run so the popup has drawn
        // once and GUI.drawn holds its controls for the assertions.
        popup.Initialize(null);
        popup.ShowPMPopup("Title", "Message", new[] { "No", "Yes" });
        Host.RunFrame();
        return popup;
    }

    /// <summary>Presses and releases at a GUI point, y counted from the top.</summary>
    private static void Click(float x, float y)
    {
        // GUI rectangles count y from the top while the pointer counts from the bottom, so y is
        // flipped: on the 640 pixel screen a GUI y of 370 becomes a pointer y of 270. Press and
        // release each get their own frame.
        Host.SetPointer(new Vector2(x, Screen.height - y), true);
        Host.RunFrame();
        Host.SetPointer(new Vector2(x, Screen.height - y), false);
        Host.RunFrame();
    }

    private static string[] Drawn()
    {
        // Formats each recorded GUI call as control, text and rect, so a whole frame compares as
        // one string array.
        return GUI.drawn.Select(drawn => drawn.control + " " + drawn.text + " " + drawn.rect).ToArray();
    }

    [Fact]
    public void APopupDisablesTouchesDrawsTwoButtonsAndAClickReportsTheButton()
    {
        ShowPopup();
        Assert.Equal(new[] { "disabled" }, events);
        // On 960x640 the 300x150 box is centred: x = 480 - 150 = 330 and y = 320 - 75 = 245. The
        // two buttons split the width below the label.
        Assert.Equal(new[]
        {
            "Box Title " + new Rect(330, 245, 300, 150),
            "Label Message " + new Rect(333, 275, 297, 66),
            "Button No " + new Rect(333, 347, 145.5f, 45),
            "Button Yes " + new Rect(481.5f, 347, 145.5f, 45),
        }, Drawn());

        // (405, 370) lies inside the No button, which spans x 333 to 478.5 and y 347 to 392.
        // Touches are re-enabled before the click is reported.
        Click(405, 370);
        Assert.Equal(new[] { "disabled", "enabled", "clicked No" }, events);
        // One more frame passes before the popup stops drawing; after it no GUI call is recorded.
        Host.RunFrame();
        Assert.Empty(GUI.drawn);
    }

    [Fact]
    public void ABigScreenGetsTheBigPopupAndAClickBesideTheButtonsKeepsItShown()
    {
        // Set before the popup is shown, so it is laid out for the larger screen. Every size
        // doubles, e.g. the 600x300 box sits at 1024 - 300 = 724 and 768 - 150 = 618.
        Screen.SetResolution(2048, 1536, false);
        ShowPopup();
        Assert.Equal(new[]
        {
            "Box Title " + new Rect(724, 618, 600, 300),
            "Label Message " + new Rect(730, 678, 594, 132),
            "Button No " + new Rect(730, 822, 291, 90),
            "Button Yes " + new Rect(1027, 822, 291, 90),
        }, Drawn());

        // (1024, 700) is inside the box and the label but above the buttons, which start at y 822.
        // So no event fires and all four controls are still drawn.
        Click(1024, 700);
        Assert.Equal(new[] { "disabled" }, events);
        Assert.Equal(4, GUI.drawn.Count);
        // (1100, 860) falls inside Yes, which spans x 1027 to 1318 and y 822 to 912.
        Click(1100, 860);
        Assert.Equal("clicked Yes", events.Last());
    }
}

public class ResourcesTests : SceneTest
{
    private readonly List<string> events = new List<string>();
    /// <summary>
    /// Kept in fields so Dispose can remove the very same delegates from the static events.
    /// </summary>
    private readonly ResourceLoaded loaded, failed, failedUrl;

    public ResourcesTests()
    {
        loaded = (type, tag) => events.Add("loaded " + type + " " + tag);
        failed = (type, tag) => events.Add("failed " + tag);
        failedUrl = (type, tag) => events.Add("url failed " + tag);
        // The manager's events are static and outlive this instance. Handlers added here must be
        // removed in Dispose, or a later test would still write into this list.
        PMResourcesManager.PMResorcesLoadedEvent += loaded;
        PMResourcesManager.FailToLoadPMResourceEvent += failed;
        PMResourcesManager.FailToLoadUrlPMResourceEvent += failedUrl;
    }

    public override void Dispose()
    {
        PMResourcesManager.PMResorcesLoadedEvent -= loaded;
        PMResourcesManager.FailToLoadPMResourceEvent -= failed;
        PMResourcesManager.FailToLoadUrlPMResourceEvent -= failedUrl;
        base.Dispose();
    }

    private static string FileUrl(string file)
    {
        // Builds a file URL to a file beside the test binaries, so URL loading runs without a
        // network.
        return new Uri(Path.Combine(AppContext.BaseDirectory, file)).AbsoluteUri;
    }

    [Fact]
    public void TexturesLoadFromResourcesAndUrlsWithTheirSizeAndFailuresAreReported()
    {
        // The checks wait for one frame. By then the events have arrived in call order, with a
        // missing resource and a bad URL each reported through its own failure event.
        PMResourcesManager.TryLoadResourceFromPath("icon", "PMII_1");
        PMResourcesManager.TryLoadResourceFromPath("missing", "PMII_none");
        PMResourcesManager.TryLoadResourceFromUrl(PMResourceType.bubbles, "banner", FileUrl("www/PMMGB_1.png"));
        // Loading the same type and tag twice reports a load twice.
        PMResourcesManager.TryLoadResourceFromUrl(PMResourceType.bubbles, "banner", FileUrl("www/PMMGB_1.png"));
        PMResourcesManager.TryLoadResourceFromUrl("bad", FileUrl("www/none.png"));
        Host.RunFrame();

        Assert.Equal(new[] { "loaded resources icon", "failed missing", "loaded bubbles banner", "loaded bubbles banner", "url failed bad" }, events);
        Texture2D icon = PMResourcesManager.GetResource("icon");
        Assert.Equal(new[] { 64, 64 }, new[] { icon.width, icon.height });
        Texture2D banner = PMResourcesManager.GetResource(PMResourceType.bubbles, "banner");
        Assert.Equal(new[] { 320, 50 }, new[] { banner.width, banner.height });
        // Failed loads leave no entry under their tag.
        Assert.False(PMResourcesManager.HaveResource("missing"));
        Assert.False(PMResourcesManager.HaveResource("bad"));

        // No frame runs after this load, so the check only shows that no failure event was raised
        // right away: the last event is still the earlier load.
        PMResourcesManager.TryLoadResourceFromUrl(PMResourceType.bubbles, "banner", FileUrl("www/none.png"));
        Assert.Equal("loaded bubbles banner", events.Last());
    }

    [Fact]
    public void ClearingDestroysDownloadsKeepsAssetsAndKeepsTheTypesApart()
    {
        // Starts from an empty manager so entries from an earlier test do not count.
        PMResourcesManager.ClearResources();
        PMResourcesManager.TryLoadResourceFromPath("icon", "PMII_1");
        PMResourcesManager.TryLoadResourceFromUrl("download", FileUrl("www/PMMGB_1.png"));
        PMResourcesManager.TryLoadResourceFromUrl(PMResourceType.bubbles, "download", FileUrl("www/PMMGB_1.png"));
        Host.RunFrame();
        Texture2D asset = PMResourcesManager.GetResource("icon");
        Texture2D download = PMResourcesManager.GetResource("download");
        Texture2D bubble = PMResourcesManager.GetResource(PMResourceType.bubbles, "download");

        // Clearing a tag of the default type removes it from the manager. The next frame lets
        // destruction take effect, after which the engine's == reports a destroyed texture as
        // null.
        PMResourcesManager.ClearResource("icon");
        PMResourcesManager.ClearResource("download");
        Host.RunFrame();
        Assert.False(PMResourcesManager.HaveResource("icon"));
        // A texture from Resources survives clearing and is the same object Resources.Load still
        // returns, while the downloaded texture is destroyed.
        Assert.False(asset == null);
        Assert.Same(asset, Resources.Load("PMII_1"));
        Assert.True(download == null);
        // The bubbles entry under the same tag is untouched, because types keep separate stores.
        Assert.True(PMResourcesManager.HaveResource(PMResourceType.bubbles, "download"));
        Assert.False(bubble == null);

        PMResourcesManager.TryLoadResourceFromPath("icon", "PMII_1");
        // Clearing one type destroys only its textures; the reloaded icon of the default type
        // stays.
        PMResourcesManager.ClearResources(PMResourceType.bubbles);
        Host.RunFrame();
        Assert.True(bubble == null);
        Assert.True(PMResourcesManager.HaveResource("icon"));
        // With no argument every entry is cleared, yet the asset texture itself still lives.
        PMResourcesManager.ClearResources();
        Assert.False(PMResourcesManager.HaveResource("icon"));
        Assert.False(asset == null);
    }

    [Fact]
    public void TheManagerSitsUnderThePlatformPluginManager()
    {
        PlatformPluginManager ppm = new GameObject("PlatformPluginManager").AddComponent<PlatformPluginManager>();
        // Adding a PlatformPluginManager places the manager's Instance object as a child of it.
        Assert.Same(ppm.transform, PMResourcesManager.Instance.transform.parent);
    }
}

public class LibraryTests
{
    [Fact]
    public void ListToDelimitedStringPutsTheDelimiterOnlyBetweenItems()
    {
        // Comma is the default delimiter, and an empty list gives an empty string.
        Assert.Equal("1,2,3", new List<int> { 1, 2, 3 }.ListToDelimitedString());
        Assert.Equal("a;b", new List<string> { "a", "b" }.ListToDelimitedString(';'));
        Assert.Equal("", new List<int>().ListToDelimitedString());
    }

    [Fact]
    public void MGAppListNamesIconsByPrefixAndClearingDropsBothLists()
    {
        // The icon name is a prefix plus the id: PMII_ for apps and PMMGB_ for banners.
        PMMGAppList.AddMGApp("123", 2, "Title", "Text", 4f);
        PMMGAppList.AddMGBanner("123", 1, 3f);
        Assert.Equal("PMII_123", PMMGAppList.mgAppList.Single().iconInResources);
        Assert.Equal("PMMGB_123", PMMGAppList.mgBannerList.Single().iconInResources);

        PMMGAppList.ClearMGAppList();
        // Clearing sets both lists to null, not to empty lists.
        Assert.Null(PMMGAppList.mgAppList);
        Assert.Null(PMMGAppList.mgBannerList);
    }
}
