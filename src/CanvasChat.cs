/*
 * Connects to an IRC server and shows a multi-channel chat panel in Unity UI. Connect builds a
 * fresh IrcClient, wires its events, logs in and joins the configured channel. Update pumps the
 * client once per frame, so the event handlers run on the main thread. Handlers append lines to
 * per-conversation text buffers keyed by channel name or nick, with a fixed server buffer for
 * status lines and traffic not tied to a channel. Display is deferred: a countdown makes Update
 * copy the active buffer into the text area on one frame and scroll to the bottom on the next.
 * Channel and user buttons switch the active buffer and rebuild the user list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using yIRC;

public class CanvasChat : MonoBehaviour, IrcClient.IListConsumer<ChannelInfo> {
    /// <summary>
    /// Key of the buffer for server notices and log lines. It is also the label of the first
    /// channel button, so ChannelClickAction recognises it by the button text.
    /// </summary>
    private static string SERVER_CHANNEL = "--- SERVER ---";
    /// <summary>
    /// Starting value of the redraw countdown. Update copies the text on the frame it sees 1 and
    /// scrolls on the frame it sees 0, which gives the layout one frame to resize in between.
    /// </summary>
    private static int SKIP_UPDATE_FRAMES = 1;
    /// <summary>
    /// Means no copy or scroll is pending. Update counts down from 0 to this value and then stops.
    /// </summary>
    private static int NO_UPDATE_SKIP = -1;
    public Text chatArea;
    public ScrollRect chatScroll;
    public GameObject buttonPrefab;
    public GameObject chatListArea;
    public GameObject chatListNode;
    public GameObject inputArea;
    public GameObject userListArea;
    public GameObject userListNode;
    public InputField chatInput;
    /// <summary>
    /// A new client is created on every Connect; it stays null until the first Connect, which lets
    /// OnEnable tell the first enable from later ones.
    /// </summary>
    IrcClient mIrc = null;
    public string serverName = "irc.freenode.net";
    public string userName = "yIRC_Client";
    public string channel = "#yIRC";
    public int port = 6667;
    /// <summary>
    /// Conversation to make active on the next Update; an empty string means no switch is pending.
    /// </summary>
    string mNextFrameChannel = string.Empty;
    int mScrollUpdateCountdown = NO_UPDATE_SKIP;
    /// <summary>
    /// Full text of each conversation, with lines joined by "\r\n". Keys are channel names or
    /// private-chat nicks, and the server buffer has its own key.
    /// </summary>
    Dictionary<string, string> mChannelsText = new Dictionary<string, string>();
    string mActiveChannel = SERVER_CHANNEL;


    void Awake() {
        // Awake runs before Start, so the stored nickname replaces the inspector value before the
        // first login.
        userName = PlayData.NickName;
    }
    void Start(){
        CheckObligatoryObject(chatArea, "Chat Area");
        CheckObligatoryObject(chatListArea, "Chat List Area");
        CheckObligatoryObject(buttonPrefab, "Button Prefab");
        CheckObligatoryObject(chatListNode, "Chat List Node");
        CheckObligatoryObject(inputArea, "Input Area");
        CheckObligatoryObject(userListArea, "User List Area");
        CheckObligatoryObject(userListNode, "User List Node");
        CheckObligatoryObject(chatInput, "Chat Input");
        CheckObligatoryObject(chatScroll, "Chat Scroll");
        // Log appends to this key with +=, which reads the entry first, so the key has to exist
        // before any Log call.
        mChannelsText[SERVER_CHANNEL] = string.Empty;
        StartCoroutine(Connect());
    }

    void OnEnable() {
        // Opening the panel again connects anew; the first time Start connects.
        if (mIrc != null)
            StartCoroutine(Connect());
    }

    void OnDisable() {
        // Leaving the panel ends the IRC session.
        if (mIrc != null && mIrc.IsConnected) {
            // QUIT is sent before the socket closes; OnEnable later builds a new session through
            // Connect.
            mIrc.Quit("Chat closed");
            mIrc.Disconnect();
        }
    }

    void Update() {
        // Calling ListenOnce() to process incoming messages
        if (mIrc != null && mIrc.IsConnected)
            mIrc.ListenOnce(false);
        // When we got channel change command during Unity thread, we do channel
        // switch in next update frame to make it safe.
        if (!string.IsNullOrEmpty(mNextFrameChannel)) {
            // Example: a join sets this on frame N, and the text is copied on that same frame. The
            // scroll then happens on frame N+1, after which the countdown sits at -1.
            mActiveChannel = mNextFrameChannel;
            mNextFrameChannel = string.Empty;
            mScrollUpdateCountdown = SKIP_UPDATE_FRAMES;
        }
        // Just to be sure
        if (!mChannelsText.ContainsKey(mActiveChannel))
            mChannelsText[mActiveChannel] = string.Empty;
        // Scroll position is changed after text transfer in next update frame.
        if (mScrollUpdateCountdown != NO_UPDATE_SKIP) {
            // Only the active buffer is copied, so text arriving for other conversations waits
            // until the player switches to them.
            if (mScrollUpdateCountdown == SKIP_UPDATE_FRAMES)
                chatArea.text = mChannelsText[mActiveChannel];
            if (mScrollUpdateCountdown == 0)
                chatScroll.verticalNormalizedPosition = 0.0f;
            mScrollUpdateCountdown--;
        }
        // Chat send on enter press
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter)) {
            // SendClick ignores empty input and the server buffer, so pressing Enter in those
            // cases does nothing.
            SendClick();
        }
    }

    public void OnConnectClick() {
        StartCoroutine(Connect());
    }

    public void OnSendClick() {
        SendClick();
    }

    /// <summary>
    /// Nothing in the body yields, so the whole connect and login run in the frame that starts the
    /// coroutine.
    /// </summary>
    IEnumerator Connect() {
        // If already connected
        if (mIrc != null && mIrc.IsConnected)
            mIrc.Disconnect();
        // Cleaning up
        mActiveChannel = SERVER_CHANNEL;
        // Only the server buffer is cleared. Channel and private buffers from an earlier session
        // keep their text. Input and the channel list stay hidden until OnConnected.
        mChannelsText[SERVER_CHANNEL] = string.Empty;
        chatListArea.SetActive(false);
        inputArea.SetActive(false);
        // Creating IRC & starting connection
        mIrc = new IrcClient();
        mIrc.Encoding = System.Text.Encoding.UTF8;
        // Prevent flooding
        mIrc.SendDelay = 200;
        // Active channel syncing
        mIrc.ActiveChannelSyncing = true;
        // Assigning events
        mIrc.OnError += OnIrcError;
        mIrc.OnRawMessage += OnRawMessage;
        mIrc.OnQueryMessage += OnQueryMessage;
        mIrc.OnJoin += OnJoin;
        // Channel list consumer
        mIrc.RegisterChannelListConsumer(this);
        // Actually connect to the server
        try {
            // A ConnectionException is written to the server buffer. Login is skipped below if
            // IsConnected is false.
            mIrc.Connect(serverName, port);
        }
        catch (ConnectionException ex) {
            Log("Couldn't connect! Reason: " + ex.Message);
        }
        // IRC Communication
        if (mIrc.IsConnected) {
            try {
                // userName is the nick; the channel is joined and the channel list shown only if
                // Login does not throw.
                mIrc.Login(userName, "Player1", 0, userName);
                mIrc.Join(channel);
                OnConnected();
            }
            catch (ConnectionException ex) {
                Log(ex.Message);
            }
            catch (Exception ex) {
                Log("Error occurred! Message: " + ex.Message);
                Log("Exception: " + ex.StackTrace);
            }
        }
        yield break;
    }

    void OnConnected() {
        chatListArea.SetActive(true);
        // A reconnect keeps the channel buttons of the earlier session.
        if (chatListNode.transform.childCount == 0)
            AddChannelButton(SERVER_CHANNEL);
    }

    void OnIrcError(object sender, ErrorEventArgs e) {
        Debug.LogError(e.ErrorMessage);
    }

    void OnJoin(object sender, JoinEventArgs e) {
        // The first join creates the buffer and a channel button. The player's own join to a known
        // channel only switches to it on the next frame; another user's join leaves the view alone.
        if (!mChannelsText.ContainsKey(e.Channel)) {
            // A first join does not change the view; the server buffer stays shown until the new
            // button is clicked.
            mChannelsText[e.Channel] = string.Empty;
            AddChannelButton(e.Channel);
        }
        else if (e.Data.Nick == mIrc.Nickname) {
            mNextFrameChannel = e.Channel;
            mScrollUpdateCountdown = SKIP_UPDATE_FRAMES;
        }
    }

    void OnRawMessage(object sender, IrcEventArgs e) {
        // Only ChannelMessage lines that carry a channel go to that channel's buffer. Every other
        // message type goes to the server buffer.
        string msgChannel = (!string.IsNullOrEmpty(e.Data.Channel) && e.Data.Type == ReceiveType.ChannelMessage)
            ? e.Data.Channel : SERVER_CHANNEL;
        // Lines with a sender are shown as "<nick> text"; lines without one (server lines) get a
        // "* " prefix.
        string msgLine = !string.IsNullOrEmpty(e.Data.Nick)
            ? string.Format("<{0}> {1}", e.Data.Nick, e.Data.Message)
            : "* " + e.Data.Message;
        // A buffer created here starts without a leading break. Later lines are preceded by
        // "\r\n".
        if (!mChannelsText.ContainsKey(msgChannel)) {
            mChannelsText[msgChannel] = string.Empty;
        }
        else {
            // Append with spacing after first entry
            mChannelsText[msgChannel] += "\r\n";
        }
        mChannelsText[msgChannel] += msgLine;
        if (msgChannel == mActiveChannel)
            mScrollUpdateCountdown = SKIP_UPDATE_FRAMES;
    }

    void OnQueryMessage(object sender, IrcEventArgs e) {
        // An existing buffer shorter than 3 characters gets no separator. For example, the empty
        // buffer UserClickAction creates receives its first line with no leading break.
        if (!mChannelsText.ContainsKey(e.Data.Nick)) {
            mChannelsText[e.Data.Nick] = string.Empty;
            AddChannelButton(e.Data.Nick);
        }
        else if (mChannelsText[e.Data.Nick].Length > 2) {
            // Append with spacing after first entry
            mChannelsText[e.Data.Nick] += "\r\n";
        }
        mChannelsText[e.Data.Nick] += string.Format("<{0}> {1}", e.Data.Nick, e.Data.Message);
        if (e.Data.Nick == mActiveChannel)
            mScrollUpdateCountdown = SKIP_UPDATE_FRAMES;
    }

    #region IListConsumer callbacks

    /// <summary>
    /// Each channel-list entry is logged to the server buffer. Clear and Finished have no effect.
    /// </summary>
    public void Add(ChannelInfo entry) {
        Log(string.Format("Channel entry: {0}", entry.Channel));
    }

    public void Clear() {
    }

    public void Finished() {
    }

    #endregion

    void Log(string message) {
        // The line break always comes first, so the server buffer begins with an empty line.
        mChannelsText[SERVER_CHANNEL] += "\r\n" + message;
        if (mActiveChannel == SERVER_CHANNEL)
            mScrollUpdateCountdown = SKIP_UPDATE_FRAMES;
        Debug.Log(message);
    }

    void OnApplicationQuit() {
        StartCoroutine(StopIRC());
    }

    void ChannelClickAction(GameObject sender) {
        // The button label is used as the buffer key, so labels must match buffer keys exactly.
        mActiveChannel = sender.GetComponentInChildren<Text>().text;
        // Destroy takes effect at the end of the frame, so a user button being clicked can still
        // be read during this call.
        foreach (Transform child in userListNode.transform) 
            Destroy(child.gameObject);
        userListArea.SetActive(false);

        if (mActiveChannel.Equals(SERVER_CHANNEL)) {
            inputArea.SetActive(false);
        }
        else {
            inputArea.SetActive(true);

            // List all channel users
            // Private-chat nicks are not joined channels, so this is expected to be null for them.
            var channelInfo = mIrc.GetChannel(mActiveChannel);
            if (channelInfo != null) {
                if (channelInfo.Users.Values.Count > 0) {
                    userListArea.SetActive(true);
                    foreach (var user in channelInfo.Users.Values) {
                        AddUserButton(user.Nick);
                    }
                }
                else {
                    Debug.Log("Empty users list");
                }
            }
            else {
                Debug.Log("Channel not found - probably private chat");
            }
        }
        // Scroll position is changed after text transfer in next update frame.
        mScrollUpdateCountdown = SKIP_UPDATE_FRAMES;
    }

    void UserClickAction(GameObject sender) {
        // The label is the nick, and it is used as the private-chat buffer key.
        string userNick = sender.GetComponentInChildren<Text>().text;

        // Start private conversation
        if (!mChannelsText.ContainsKey(userNick)) {
            // The switch happens immediately through ChannelClickAction. mNextFrameChannel sets
            // the same channel again on the next Update.
            mChannelsText[userNick] = string.Empty;
            mNextFrameChannel = userNick;
            GameObject button = AddChannelButton(userNick);
            ChannelClickAction(button);
        }
        else {
            // A known nick reuses the clicked user button: its label equals the buffer key, so the
            // effect is the same as clicking that nick's channel button.
            ChannelClickAction(sender);
        }
    }

    GameObject AddChannelButton(string channelName) {
        // Creating and filling channel button prefab
        GameObject button = GameObject.Instantiate(buttonPrefab);
        // SetParent keeps the world transform by default, so the local position and scale are
        // reset afterwards.
        button.transform.SetParent(chatListNode.transform);
        button.transform.localPosition = Vector3.zero;
        button.transform.localScale = Vector3.one;
        Text text = button.GetComponentInChildren<Text>();
        text.text = channelName;
        Button buttonComp = button.GetComponentInChildren<Button>();
        // The closure captures this button, so a click reads this button's own label.
        buttonComp.onClick.AddListener(() => { ChannelClickAction(button); });
        return button;
    }

    void AddUserButton(string nick) {
        GameObject button = GameObject.Instantiate(buttonPrefab);
        button.transform.SetParent(userListNode.transform);
        button.transform.localPosition = Vector3.zero;
        button.transform.localScale = Vector3.one;
        Text text = button.GetComponentInChildren<Text>();
        text.text = nick;
        Button buttonComp = button.GetComponentInChildren<Button>();
        // User buttons open a private chat rather than switching channels.
        buttonComp.onClick.AddListener(() => { UserClickAction(button); });
    }

    IEnumerator StopIRC() {
        if (mIrc != null && mIrc.IsConnected) {
            // Waits one second after QUIT before closing the connection.
            mIrc.Quit("Application close");
            // Leaving time to process QUIT request
            yield return new WaitForSeconds(1);
            try {
                mIrc.Disconnect();
            }
            catch (Exception) {
                // Ignore exceptions on quit
            }
        }
        yield break;
    }

    void CheckObligatoryObject(System.Object value, string name) {
        // value is typed as System.Object, so == compares references only. Equals(null) also
        // catches Unity objects that are unassigned or destroyed.
        if (value == null || value.Equals(null)) {
            Debug.LogError(name + " object is not initialized");
            // Debug builds pause the editor; other builds quit the application.
            if (Debug.isDebugBuild)
                Debug.Break();
            else
                Application.Quit();
        }
    }

    void SendClick() {
        string message = chatInput.text;
        // The server buffer cannot be written to. IRC servers do not echo a client's own messages
        // back, so the sent line is appended locally under userName.
        if (!string.IsNullOrEmpty(message) && mActiveChannel != SERVER_CHANNEL) {
            // Sending typed message
            mIrc.SendMessage(SendType.Message, mActiveChannel, message);
            // Append with spacing after first entry
            if (!mChannelsText.ContainsKey(mActiveChannel))
                mChannelsText[mActiveChannel] = string.Empty;
            else
                mChannelsText[mActiveChannel] += "\r\n";
            // Display my own text in chat area immediately
            mChannelsText[mActiveChannel] +=
                string.Format("<{0}> {1}", userName, message);
            chatInput.text = string.Empty;
            // Scroll position is changed after text transfer in next update frame
            mScrollUpdateCountdown = SKIP_UPDATE_FRAMES;
        }
    }
}
