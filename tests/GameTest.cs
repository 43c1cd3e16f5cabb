/*
 * Gives each test its own temporary persistentDataPath and sends everything printed to the console
 * into output, where tests read quit, open and android lines. PlayerPrefs reloads whenever its
 * file path changes, so each test starts with empty prefs. Dispose restores the console and
 * deletes the folder. Tests run one at a time because the console, Application and PlayerPrefs are
 * static and shared.
 */
using System.Reflection;
using UnityEngine;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the host on fresh PlayerPrefs and reads what it prints.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    Host host;

    protected GameTest()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory("bubble").FullName;
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        // Deleting recursively also removes PlayerPrefs.txt and any screenshot a test wrote.
        Directory.Delete(Application.persistentDataPath, true);
    }

    protected void Start(RuntimePlatform platform = RuntimePlatform.LinuxPlayer)
    {
        Application.platform = platform;
        host = new Host();
    }

    protected void Do(params string[] commands)
    {
        foreach (var command in commands) host.Command(command);
    }

    protected static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    /// <summary>A stand-in's kept state, such as whether a sound is playing.</summary>
    protected static T Field<T>(object target, string name) =>
        (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
}
