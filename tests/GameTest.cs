/*
 * Gives each test its own save folder through the PERSISTENT_DATA_PATH variable and captures
 * everything written to the console. Start rebuilds the world: a host reset, the launch-time
 * statics, scene registration, the main scene and two seconds of play. The helpers then find live
 * components, press buttons and read the top dialog. Dispose restores the console, deletes the
 * folder and fails the test if the log mentions an exception. Host, the console and the
 * environment belong to the whole process, so tests run one at a time.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does, on a fresh save folder, and keeps the log.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string saveFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    protected readonly StringWriter log = new StringWriter();
    private readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", saveFolder);
        Console.SetOut(log);
    }

    /// <summary>
    /// Starts (or restarts) the game: a new world, the statics as at launch, then 2 s of play.
    /// </summary>
    protected void Start(Action beforeFirstFrame = null)
    {
        Host.Reset();
        // Statics outlive a test in the same process, so they are set back before each start.
        SetStatic(typeof(MenuView), "reachMainMenu", false);
        SetStatic(typeof(CasinoView), "sConfigReward", null);
        SetStatic(typeof(CasinoView), "mHeroReward", -1);
        SceneBuilder.Register();
        SceneManager.LoadScene(SceneIndex.MainScene);
        // Runs after the load is queued but before the next frame builds the scene.
        if (beforeFirstFrame != null)
        {
            beforeFirstFrame();
        }
        Wait(2f);
    }

    private static void SetStatic(Type type, string field, object value)
    {
        type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
    }

    protected static void Wait(float seconds)
    {
        Program.Wait(seconds);
    }

    protected static T Active<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    protected static void Press(string name, int index = 0)
    {
        // The index counts only interactable buttons of that name, in creation order; too few of
        // them throws.
        UnityEngine.Object.FindObjectsOfType<Button>().Where(b => b.name == name && b.interactable).ElementAt(index).onClick.Invoke();
    }

    protected static DataManager Data
    {
        get { return SingletonMono<DataManager>.I; }
    }

    protected static GameManager Match
    {
        get { return SingletonMono<GameManager>.I; }
    }

    /// <summary>
    /// The dialog on top, or null when none shows.
    /// </summary>
    protected static BaseDialog Dialog
    {
        get
        {
            var dialog = DialogManager.CurrentDialog();
            return dialog != null && dialog.gameObject.activeSelf ? dialog : null;
        }
    }

    protected static string Message
    {
        // Throws if no dialog shows or if the top one is not a MessageDialog.
        get { return ((MessageDialog) Dialog).msg.text; }
    }

    public void Dispose()
    {
        Host.Reset();
        Console.SetOut(console);
        if (Directory.Exists(saveFolder))
        {
            Directory.Delete(saveFolder, true);
        }
        // Checked last, so the world, the console and the folder are cleaned up even when it
        // fails.
        Assert.False(log.ToString().Contains("Exception"), log.ToString());
    }
}
