using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A player's session: boots the example's scene on a profile of its own and types commands into it.
/// Script exceptions, which the engine logs and goes past as Unity does, fail the test.
/// </summary>
public class Play : IDisposable
{
    public readonly string Profile;
    readonly StringWriter m_Log = new StringWriter();
    readonly TextWriter m_Error = Console.Error;

    public Play(string profile = null)
    {
        Profile = profile ?? Path.Combine(Path.GetTempPath(), "profile-" + Guid.NewGuid() + ".json");
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Profile);
        BillingStandIn.AnswerPaid = false;
        UnityEngine.Random.seed = 1;
        Console.SetError(m_Log);
        Host.Boot();
        Do("wait 0.1");
    }

    /// <summary>
    /// The same profile started again, as after a restart of the game.
    /// </summary>
    public Play Restart()
    {
        Dispose();
        return new Play(Profile);
    }

    public Play Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            StringWriter screen = new StringWriter();
            Host.Do(command, screen);
            Assert.Equal("", screen.ToString());
        }
        return this;
    }

    public string Show()
    {
        return Host.Show();
    }

    public bool Shown(string path)
    {
        return Host.Node(path) != null;
    }

    public string Text(string path)
    {
        return Host.Node(path).GetComponent<UILabel>().text;
    }

    public string Sprite(string path)
    {
        return Host.Node(path).GetComponent<UISprite>().spriteName;
    }

    public Client Client
    {
        get { return Client.GetInstance(); }
    }

    public PlayerBase Player
    {
        get { return Client.m_PlayerBase; }
    }

    public void Dispose()
    {
        Console.SetError(m_Error);
        // RunSdk logs the SDK calls that the stand-in does not know: those are its own fallbacks.
        Assert.DoesNotContain("Exception", m_Log.ToString().Replace("AndroidJavaException", ""));
    }
}
