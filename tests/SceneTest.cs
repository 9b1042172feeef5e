using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's time, PlayerPrefs and scene are static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from empty PlayerPrefs, no scene and a running clock at 0, and loads the scenes
/// that the example builds.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        PlayerPrefs.DeleteAll();
        Time.time = 0;
        Time.timeScale = 1;
        // No scene of an earlier test runs on to overwrite the PlayerPrefs that a test sets.
        SceneManager.objects.Clear();
        Host.Register();
    }

    /// <summary>
    /// Loads the scene and runs a tenth of a second: the swap at the end of the first frame, then five
    /// frames of the new scene.
    /// </summary>
    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Host.Run(0.1f);
    }

    protected static T Find<T>() where T : Component
    {
        return SceneManager.objects.Select(o => o.GetComponent<T>()).First(c => c != null);
    }

    protected static bool Shown(string name)
    {
        return SceneManager.objects.Single(o => o.name == name).activeSelf;
    }
}
