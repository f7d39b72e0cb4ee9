/*
 * Builds the hidden chat panel, putting ChatUI (which owns the close button) and CanvasChat on the
 * same object. It fills CanvasChat's fields with the channel list, the scrolling chat text, the
 * user list, the input row and a button prefab, and wires connect and send to CanvasChat's
 * handlers.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class BaseScene
    {
        /// <summary>ChatUI with CanvasChat on it: channel list, chat area, user list, input; the server is the host's setting.</summary>
        static partial void BuildChat(Transform canvas, OutGameUIManager ui)
        {
            GameObject panel = Host.Build.Child(canvas, "ChatUI");
            panel.SetActive(false);
            ChatUI chatUI = ui.chatUI = panel.AddComponent<ChatUI>();
            CanvasChat chat = panel.AddComponent<CanvasChat>();
            // Server and port are copied from HostGame.Settings once, when the panel is built, so
            // later changes to the settings do not reach this panel.
            chat.serverName = HostGame.Settings.IrcHost;
            chat.port = HostGame.Settings.IrcPort;
            Host.Build.Button(panel.transform, "closeButton", chatUI.OnTapClose, "X");
            Host.Build.Button(panel.transform, "connectButton", chat.OnConnectClick, "Connect");
            chat.chatListArea = Host.Build.Child(panel.transform, "chatListArea");
            chat.chatListNode = Host.Build.Child(chat.chatListArea.transform, "chatListNode");
            chat.chatScroll = Host.Build.Part<ScrollRect>(panel.transform, "chatScroll");
            chat.chatArea = Host.Build.Part<Text>(chat.chatScroll.transform, "chatArea");
            // The chat Text is the ScrollRect's content, so scrolling moves the text itself.
            chat.chatScroll.content = chat.chatArea.rectTransform;
            chat.userListArea = Host.Build.Child(panel.transform, "userListArea");
            chat.userListNode = Host.Build.Child(chat.userListArea.transform, "userListNode");
            chat.inputArea = Host.Build.Child(panel.transform, "inputArea");
            chat.chatInput = Host.Build.Part<InputField>(chat.inputArea.transform, "chatInput");
            Host.Build.Button(chat.inputArea.transform, "sendButton", chat.OnSendClick, "Send");
            // A button prefab with an empty label, handed to CanvasChat.
            chat.buttonPrefab = Engine.BuildAsset(() => Host.Build.Button(null, "ChatButton", null, "").gameObject);
        }
    }
}
