// Runs the game's scenes through the start's own code, in a fresh data folder for each test.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    /// <summary>
    /// Each test instance gets its own folder under the temp path, named with a fresh GUID; the
    /// constructor hands it to Player.Start and Dispose deletes it with all its contents.
    /// </summary>
    protected readonly string data = Path.Combine(Path.GetTempPath(), "tp-tests-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Player.Start(data);
    }

    public void Dispose()
    {
        Directory.Delete(data, true);
    }

    /// <summary>
    /// Each line goes to Player.Run in order, and empty outputs are dropped before joining, so
    /// commands that print nothing add no blank lines.
    /// </summary>
    protected string Run(params string[] lines)
    {
        return string.Join("\n", lines.Select(Player.Run).Where(o => o != string.Empty));
    }

    protected void NewGame(string name = "Ann", string gender = "Boy")
    {
        Run("click " + gender, "type NameField " + name, "click Confirm", "wait 2");
    }

    protected void Restart()
    {
        // Starting again over the same folder keeps whatever the first run saved there.
        Player.End();
        Player.Start(data);
    }

    protected static SocialNetworkScript Network(int index)
    {
        return GameManager.Instance.socialNetworkList[index].GetComponent<SocialNetworkScript>();
    }

    protected static bool Logged(string text)
    {
        return Host.Log.Any(l => l.Contains(text));
    }
}
