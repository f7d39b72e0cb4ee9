/*
 * Tests the chat panel against a real IRC server, with a second IRC client in the test standing
 * for another user in the channel. Start connects that client and logs it in, then starts the game
 * with a random player nick that the panel logs in with when it opens. Everything the other client
 * receives is kept as raw lines in m_Heard, so HeardPlayer can check what the player's client
 * sent. Until runs game frames and lets the other client read the socket in turn, because the
 * server answers in real time. Dispose disconnects the other client after each test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using yIRC;

/// <summary>
/// Chat over IRC, against the local ngircd (127.0.0.1:6667, started by .ci/run). The other IRC user is a
/// second client in the test, joined to the chat panel's channel.
/// </summary>
public class ChatTests : IDisposable
{
    const string Channel = "#yIRC";
    /// <summary>
    /// Raw lines received by the other client, in order; a test may clear it to wait for a later
    /// event.
    /// </summary>
    readonly List<string> m_Heard = new List<string>();
    IrcClient m_Other;
    GameRun m_Run;
    string m_Nick;

    /// <summary>Another user in the channel (fails at once when no IRC server runs), then a player at the base named m_Nick.</summary>
    void Start()
    {
        HostSettings server = new HostSettings();
        m_Other = new IrcClient();
        // The handler is set before Connect so no line from the server is missed.
        m_Other.OnRawMessage += (s, e) => m_Heard.Add(e.Data.RawMessage);
        try
        {
            m_Other.Connect(server.IrcHost, server.IrcPort);
        }
        catch (ConnectionException e)
        {
            Assert.Fail("no IRC server (CI starts it: ngircd -f .ci/ngircd.conf): " + e.Message);
        }
        // Random suffixes keep nicks unique on a shared server, so repeated or parallel runs do
        // not clash.
        m_Other.Login(Nick("Bob"), "Bob", 0, "bob");
        m_Other.Join(Channel);
        // One read without blocking handles the login and join replies before the game starts.
        m_Other.ListenOnce(false);
        m_Run = new GameRun().StartAtBase();
        // The nick is set only after the game has started and before the panel opens, so the panel
        // logs in with it.
        PlayData.NickName = m_Nick = Nick("Ann"); // as the name popup would
    }

    public void Dispose()
    {
        // Only tests that call Start create the other client; the server-down test does not.
        if (m_Other != null)
        {
            m_Other.Disconnect();
        }
    }

    static string Nick(string name)
    {
        // Six hex characters from a new GUID make the suffix.
        return name + Guid.NewGuid().ToString("N").Substring(0, 6);
    }

    void OpenChat()
    {
        m_Run.Do("press topUI/Chat", "wait 0.2");
    }

    /// <summary>Runs frames, the other client listening, until the condition holds (the server answers in real time).</summary>
    void Until(Func<bool> condition, string what)
    {
        // At most 80 tries, each a 0.1 s game wait plus 50 ms of sleep, bound the wait to a few
        // seconds.
        for (int i = 0; i < 80 && !condition(); i++)
        {
            m_Run.Do("wait 0.1");
            // After Disconnect the client must not be read.
            if (m_Other.IsConnected)
            {
                m_Other.ListenOnce(false);
            }
            Thread.Sleep(50);
        }
        // The condition is checked once more so that a timeout fails with the given message.
        Assert.True(condition(), what);
    }

    bool HeardPlayer(string text)
    {
        // A raw line from the player starts with ":", the nick and "!", which keeps the other
        // client's own lines out.
        return m_Heard.Any(line => line.StartsWith(":" + m_Nick + "!") && line.Contains(text));
    }

    /// <summary>What a finger on the button showing that label does (the channel and user buttons are all clones of one prefab).</summary>
    void Tap(string label)
    {
        // The quotes make the press look for the label rather than an object path.
        m_Run.Do("press \"" + label + "\"");
    }

    [Fact]
    public void OpeningChatLogsInJoinsTheChannelAndFillsTheLists()
    {
        Start();
        OpenChat();
        // Opening the panel lists the channel and shows the join in the chat area.
        Assert.Contains("\"" + Channel + "\"", m_Run.Screen("chatListNode"));
        Assert.Contains("Channel entry: " + Channel, m_Run.Screen("chatArea"));
        Until(() => HeardPlayer(" JOIN :" + Channel), "the other user never saw the player join");
        // Tapping the channel shows its user list, with the player and the other user.
        Tap(Channel);
        m_Run.Do("wait 0.1");
        string users = m_Run.Screen("userListNode");
        Assert.Contains("\"" + m_Nick + "\"", users);
        Assert.Contains("\"" + m_Other.Nickname + "\"", users);
    }

    [Fact]
    public void SendingPostsToTheChannelAndOthersShowInTheChatArea()
    {
        Start();
        OpenChat();
        Tap(Channel);
        // One line is sent with Return and one with the send button; both must reach the channel.
        m_Run.Do("type chatInput hello by enter", "key Return", "wait 0.1", "type chatInput hello by button", "press sendButton", "wait 0.1");
        Until(() => HeardPlayer(" PRIVMSG " + Channel + " :hello by button"), "the channel never got the sent messages");
        Assert.True(HeardPlayer(" PRIVMSG " + Channel + " :hello by enter"));
        // The input field is cleared after sending.
        Assert.Contains("input \"\"", m_Run.Screen("chatInput"));
        m_Other.SendMessage(SendType.Message, Channel, "hi there");
        Until(() => m_Run.Screen("chatArea").Contains("<" + m_Other.Nickname + "> hi there"), "the other's message never showed");
        // The player's own message is shown in the chat area, prefixed with the player's nick.
        Assert.Contains("<" + m_Nick + "> hello by enter", m_Run.Screen("chatArea"));
    }

    [Fact]
    public void ChannelAndPrivateMessagesGoToTheirOwnBuffers()
    {
        Start();
        OpenChat();
        Tap(Channel);
        m_Other.SendMessage(SendType.Message, Channel, "to everyone");
        // A message sent to the player's nick is a private message and opens a buffer named after
        // the sender.
        m_Other.SendMessage(SendType.Message, m_Nick, "just for you");
        Until(() => m_Run.Screen("chatListNode").Contains("\"" + m_Other.Nickname + "\""), "the private message got no buffer");
        Until(() => m_Run.Screen("chatArea").Contains("to everyone"), "the channel message never showed");
        // The channel buffer does not show the private message.
        Assert.DoesNotContain("just for you", m_Run.Screen("chatArea"));
        Tap(m_Other.Nickname);
        m_Run.Do("wait 0.1");
        string shown = m_Run.Screen("chatArea");
        Assert.Contains("<" + m_Other.Nickname + "> just for you", shown);
        Assert.DoesNotContain("to everyone", shown);

        // The same chat again through the other's name in the channel's user list.
        Tap(Channel);
        m_Run.Do("wait 0.1");
        List<string> users = m_Run.Screen("userListNode").Split('\n').Where(l => l.Contains("/Text:")).ToList();
        // ChatButton clones are picked with a 1-based "#" index, so the other user's position
        // among the Text rows is found and one is added.
        m_Run.Do("press userListNode/ChatButton(Clone)#" + (users.FindIndex(l => l.Contains("\"" + m_Other.Nickname + "\"")) + 1), "wait 0.1");
        Assert.Contains("<" + m_Other.Nickname + "> just for you", m_Run.Screen("chatArea"));
    }

    [Fact]
    public void AnotherUserJoiningLeavesTheShownChat()
    {
        Start();
        OpenChat();
        Until(() => HeardPlayer(" JOIN :" + Channel), "the player never joined");
        HostSettings server = new HostSettings();
        IrcClient late = new IrcClient();
        try
        {
            late.Connect(server.IrcHost, server.IrcPort);
            late.Login(Nick("Cid"), "Cid", 0, "cid");
            late.Join(Channel);
            // The shown area must keep updating when a third user joins; the join names that user.
            Until(() => m_Run.Screen("chatArea").Contains(late.Nickname), "the server buffer stopped showing");
            Assert.Contains("Channel entry: " + Channel, m_Run.Screen("chatArea"));
        }
        finally
        {
            late.Disconnect();
        }
    }

    [Fact]
    public void ServerDownShowsTheErrorAndTheGameGoesOn()
    {
        // GAME_IRC points the game at port 1 where nothing listens; it is reset in finally so
        // later tests use the normal server.
        Environment.SetEnvironmentVariable("GAME_IRC", "127.0.0.1:1");
        try
        {
            m_Run = new GameRun().StartAtBase();
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_IRC", null);
        }
        OpenChat();
        Assert.Contains("Couldn't connect! Reason: Could not connect to 127.0.0.1:1", m_Run.Screen("chatArea"));
        m_Run.Do("press closeButton", "wait 1");
        // After closing, the panel object is gone, so Find throws; the game stays in Base and has
        // not quit.
        Assert.Throws<HostException>(() => Commands.Find("ChatUI"));
        Assert.Equal("Base", Engine.ActiveScene.name);
        Assert.False(HostGame.HasQuit);
    }

    [Fact]
    public void LeavingThePanelAndQuittingEndTheSession()
    {
        Start();
        OpenChat();
        m_Run.Do("press closeButton");
        // Closing the panel makes the player's client send QUIT.
        Until(() => HeardPlayer(" QUIT :"), "closing the panel left the session on");
        // Clearing the heard lines keeps the first QUIT and JOIN from satisfying the checks below.
        m_Heard.Clear();
        OpenChat();
        Until(() => HeardPlayer(" JOIN :" + Channel), "opening the panel again did not rejoin");
        m_Run.Do("quit");
        // Quitting the game also sends QUIT.
        Until(() => HeardPlayer(" QUIT :"), "quitting the game left the session on");
    }
}
