using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots scene Start through the engine stand-in as the launcher does, in a fresh save folder, after clearing the
/// game's static state (singletons and static events) left by the previous test.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
    static string Resources => Path.Combine(AppContext.BaseDirectory, "002_UnityEngine", "Resources");

    protected GameManager GM => GameManager.Instance;
    protected Actor_Player PlayerActor => (Actor_Player)GM.Player.Actor;

    /// <summary>Boots and waits until the HUD of scene Game is up.</summary>
    protected void StartGame(float seconds = 4)
    {
        Boot();
        Host.Wait(seconds);
    }

    /// <summary>Starts again on the same save folder, as a player restarting the game.</summary>
    protected void Boot()
    {
        ResetStatics();
        UnityEngine.Random.InitState(1);
        Host.Boot(Resources, SaveFolder);
    }

    protected string Run(string command) => Host.Run(command);

    /// <summary>Runs frames until the condition holds, giving wall-clock timers (Task.Delay) time to fire.</summary>
    protected static void WaitUntil(Func<bool> condition)
    {
        for (int i = 0; i < 100 && !condition(); i++)
        {
            System.Threading.Thread.Sleep(50);
            Host.Frames(1);
        }
    }

    protected string Screen() => Host.Screen();

    protected static void ResetStatics()
    {
        foreach (var type in typeof(GameManager).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
        {
            foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!f.IsInitOnly && !f.IsLiteral && typeof(Delegate).IsAssignableFrom(f.FieldType))
                {
                    f.SetValue(null, null);
                }
            }
            for (var b = type.BaseType; b != null; b = b.BaseType)
            {
                if (b.IsGenericType && (b.GetGenericTypeDefinition() == typeof(SingleBase<>) || b.GetGenericTypeDefinition() == typeof(SingletonMono<>)))
                {
                    foreach (var f in b.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        f.SetValue(null, null);
                    }
                }
            }
        }
    }

    public void Dispose()
    {
        try { Directory.Delete(SaveFolder, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
    }
}
