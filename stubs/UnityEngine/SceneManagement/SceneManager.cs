// Stand-in for the Unity engine: the namespace that PMVersion names. Nothing in the plug-in calls it.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
