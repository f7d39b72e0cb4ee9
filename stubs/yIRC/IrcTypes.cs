// Stands in for the yIRC library's data types: message data, event arguments, channels and their users, the LIST entry, enums and the connection error.
using System;
using System.Collections.Generic;

namespace yIRC
{
    public enum SendType
    {
        Message
    }

    public enum ReceiveType
    {
        Join,
        ChannelMessage,
        QueryMessage,
        Error,
        Unknown
    }

    /// <summary>One line received from the server.</summary>
    public class IrcMessageData
    {
        /// <summary>The sender's nick; null for the server's own messages.</summary>
        public string Nick { get; internal set; }

        /// <summary>The channel the line is about, if any.</summary>
        public string Channel { get; internal set; }

        /// <summary>The trailing text (the part after " :").</summary>
        public string Message { get; internal set; }

        public ReceiveType Type { get; internal set; }

        public string RawMessage { get; internal set; }
    }

    public class IrcEventArgs : EventArgs
    {
        public IrcEventArgs(IrcMessageData data)
        {
            Data = data;
        }

        public IrcMessageData Data { get; private set; }
    }

    public class JoinEventArgs : IrcEventArgs
    {
        public JoinEventArgs(IrcMessageData data, string channel) : base(data)
        {
            Channel = channel;
        }

        public string Channel { get; private set; }
    }

    /// <summary>An ERROR line from the server (Data set), or a lost connection (Data null).</summary>
    public class ErrorEventArgs : IrcEventArgs
    {
        public ErrorEventArgs(IrcMessageData data, string errorMessage) : base(data)
        {
            ErrorMessage = errorMessage;
        }

        public string ErrorMessage { get; private set; }
    }

    public class ConnectionException : Exception
    {
        public ConnectionException(string message, Exception inner = null) : base(message, inner)
        {
        }
    }

    /// <summary>An entry of the server's channel list (LIST).</summary>
    public class ChannelInfo
    {
        public ChannelInfo(string channel)
        {
            Channel = channel;
        }

        public string Channel { get; private set; }
    }

    public class ChannelUser
    {
        public ChannelUser(string nick)
        {
            Nick = nick;
        }

        public string Nick { get; internal set; }
    }

    /// <summary>A joined channel; Users is kept up to date when IrcClient.ActiveChannelSyncing is on.</summary>
    public class Channel
    {
        public Channel(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public Dictionary<string, ChannelUser> Users { get; } = new Dictionary<string, ChannelUser>(StringComparer.OrdinalIgnoreCase);
    }
}
