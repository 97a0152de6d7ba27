// The example host. Unity is the plug-in's host and can't run here, so this program plays its part:
// it builds a scene from the plug-in's own classes, runs frames, moves the pointer as a player would
// and prints what each part yields. The providers are the stand-ins in stubs/Providers; the remote
// parameters come from the stand-in game server in stubs/server, which the README's command starts.
using System.Collections.Generic;
using GARRILIA.Params;
using UnityEngine;
using Console = System.Console;
using Uri = System.Uri;

Screen.SetResolution(960, 640, false);
GameObject cameraGO = new GameObject("Main Camera", typeof(Camera), typeof(DragObserverPMGUI));
cameraGO.transform.position = new Vector3(0, 0, -10);
cameraGO.GetComponent<Camera>().orthographicSize = 160; // 2 pixels a world unit

PlatformPluginManager ppm = new GameObject("PlatformPluginManager").AddComponent<PlatformPluginManager>();
PMProvidersManager providers = (PMProvidersManager)Object.FindObjectOfType(typeof(PMProvidersManager));
HashSet<string> started = new HashSet<string>();

// The list is set up while inactive, as a scene sets its fields before Awake.
GameObject listGO = new GameObject("SlideList");
listGO.SetActive(false);
SlideListPMGUI list = listGO.AddComponent<SlideListPMGUI>();
list.alignment = AlignmentPMGUI.Horizontal;
list.direction = DirectionPMGUI.Forward;
list.snapMode = SlideListPMGUI.SnapMode.CurrentPage;
listGO.SetActive(true);
Material clipMaterial = new Material();
ListClippingPMGUI clipping = listGO.AddComponent<ListClippingPMGUI>();
clipping.list = list;
clipping.elementMaterials = new[] { clipMaterial };

GridListManagerPMGUI gridManager = new GameObject("GridListManager").AddComponent<GridListManagerPMGUI>();
gridManager.list = list;
for (int i = 0; i < 10; i++)
{
    GameObject item = new GameObject("item" + i.ToString("00"), typeof(MeshRenderer), typeof(BoundsObjectPMGUI));
    item.GetComponent<MeshRenderer>().localBounds = new Bounds(Vector3.zero, new Vector3(40, 40, 0));
    item.transform.parent = gridManager.transform;
}
int focus = -1;
list.FocusChange += page =>
{
    if (page != focus)
        Console.WriteLine("list: focus on page " + (focus = page));
};

PMPopup popup = new GameObject("PMPopup").AddComponent<PMPopup>();
popup.DisableAllTouchesEvent += () => Console.WriteLine("popup: touches disabled");
popup.EnableAllTouchesEvent += () => Console.WriteLine("popup: touches enabled");
popup.ClickButtonEvent += button => Console.WriteLine("popup: clicked " + button);

Frame(1);

Console.WriteLine("list: " + list.elements.Count + " pages");
foreach (ListElementPMGUI page in list.elements)
{
    Console.Write("  " + page.gameObject.name + " at x " + page.transform.localPosition.x + ":");
    foreach (GameObject item in page.GetComponent<GridPMGUI>().Elements)
        Console.Write(" " + item.name + " " + (Vector2)item.transform.localPosition);
    Console.WriteLine();
}

Console.WriteLine("list: drag left by 120 units, rest, release");
Drag(new Vector2(560, 320), new Vector2(-240, 0), 20, 5);
Console.WriteLine("list: flick right by 20 units");
Drag(new Vector2(400, 320), new Vector2(40, 0), 1, 0);
Console.WriteLine("list: clip rect " + clipMaterial.GetVector("_ClipRect"));

popup.Initialize(ppm.transform);
popup.ShowPMPopup("Rate the game", "Do you like it?", new[] { "Later", "Rate" });
Frame(1);
foreach (GUI.Drawn drawn in GUI.drawn)
    Console.WriteLine("popup: " + drawn.control + " '" + drawn.text + "' at " + drawn.rect);
Rect rate = GUI.drawn[3].rect;
Vector2 click = new Vector2(rate.x + rate.width / 2, Screen.height - (rate.y + rate.height / 2));
Host.SetPointer(click, true);
Frame(1);
Host.SetPointer(click, false);
Frame(2);
Console.WriteLine("popup: " + GUI.drawn.Count + " controls drawn after the click");

PMResourcesManager.PMResorcesLoadedEvent += (type, tag) =>
{
    Texture2D texture = PMResourcesManager.GetResource(type, tag);
    Console.WriteLine("resources: " + type + " " + tag + " loaded, " + texture.width + "x" + texture.height);
};
PMResourcesManager.FailToLoadUrlPMResourceEvent += (type, tag) => Console.WriteLine("resources: " + tag + " failed to download");
PMMGAppList.AddMGApp("1", 1, "Example app", "Another game", 4.5f);
PMMGAppList.AddMGBanner("1", 1, 4.5f);
PMResourcesManager.TryLoadResourceFromPath("icon", PMMGAppList.mgAppList[0].iconInResources);
// The banner is served beside the remote parameters, at the address that xmlUrl names.
Uri server = new Uri(PluginManager.GetLocalParameter(Parameters.XmlUrl));
PMResourcesManager.TryLoadResourceFromUrl(PMResourceType.bubbles, "banner", new Uri(server, PMMGAppList.mgBannerList[0].iconInResources + ".png").AbsoluteUri);
Frame(1);

Console.WriteLine("providers: remote queue '" + PluginManager.GetRemoteParameter("PM_PROVIDER_QUEUE") + "', ad sequence " + string.Join(",", AdSequenceReader.usedTags));
ConsentManager.Instance.SetConsent(ConsentType.advertisements, true);
ConsentManager.Instance.SetConsent(ConsentType.analytics, true);
Console.WriteLine("providers: the player's consent recorded");
Frame(360);
Console.WriteLine("providers: asking for AD3, VID and OFF");
foreach (string tag in new[] { "AD3", "VID", "OFF" })
    Console.WriteLine("  " + tag + (providers[tag] == null ? " not started yet" : " started"));
Frame(360);
Console.WriteLine("providers registered:");
foreach (KeyValuePair<string, IProvider> provider in providers)
    Console.WriteLine("  " + provider.Key + " (" + provider.Value.GetType().Name + ")");

// Runs frames of 1/60 s and prints each provider as it starts.
void Frame(int count)
{
    for (int i = 0; i < count; i++)
    {
        Host.RunFrame();
        foreach (KeyValuePair<string, IProvider> provider in providers.GetProviders())
            if (started.Add(provider.Key))
                Console.WriteLine(string.Format("providers: {0} started ({1}) at {2:0.00} s", provider.Key, provider.Value.GetType().Name, Time.realtimeSinceStartup));
    }
}

// Presses at a screen point, moves by the given pixels in steps of a frame, rests, releases and
// lets the list settle.
void Drag(Vector2 from, Vector2 by, int steps, int restFrames)
{
    Host.SetPointer(from, true);
    Frame(1);
    for (int step = 1; step <= steps; step++)
    {
        Host.SetPointer(from + by * ((float)step / steps), true);
        Frame(1);
    }
    Frame(restFrames);
    Host.SetPointer(from + by, false);
    Frame(60);
}
