// Stands in for yIRC's IrcClient: a small IRC client (RFC 1459 basics) over TCP, read on the caller's thread by ListenOnce.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace yIRC
{
    public class IrcClient
    {
        public interface IListConsumer<T>
        {
            void Add(T entry);

            void Clear();

            void Finished();
        }

        private const int ConnectTimeout = 5000;
        private const int ReplyTimeout = 10000;

        private readonly Dictionary<string, Channel> m_channels = new Dictionary<string, Channel>(StringComparer.OrdinalIgnoreCase);
        private readonly HashSet<string> m_namesFilling = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private readonly HashSet<string> m_listAfterNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private readonly List<byte> m_received = new List<byte>();
        private readonly byte[] m_chunk = new byte[4096];
        private readonly System.Random m_random = new System.Random();
        private TcpClient m_tcp;
        private NetworkStream m_stream;
        private IListConsumer<ChannelInfo> m_listConsumer;
        private DateTime m_lastMessageTime = DateTime.MinValue;
        private bool m_registered;
        private bool m_joining;
        private bool m_quitting;

        public event EventHandler<ErrorEventArgs> OnError;

        /// <summary>Every line received, before the more specific events.</summary>
        public event EventHandler<IrcEventArgs> OnRawMessage;

        /// <summary>A private message to this client.</summary>
        public event EventHandler<IrcEventArgs> OnQueryMessage;

        /// <summary>Anyone (this client too) joining a channel this client is in.</summary>
        public event EventHandler<JoinEventArgs> OnJoin;

        public bool IsConnected { get; private set; }

        public Encoding Encoding { get; set; } = Encoding.UTF8;

        /// <summary>Milliseconds kept at least between two messages sent (flood protection).</summary>
        public int SendDelay { get; set; } = 200;

        /// <summary>Keep each joined channel's Users from NAMES, JOIN, PART, KICK, QUIT and NICK.</summary>
        public bool ActiveChannelSyncing { get; set; }

        public string Nickname { get; private set; }

        public void Connect(string address, int port)
        {
            if (IsConnected)
            {
                throw new ConnectionException("Already connected to a server.");
            }
            var tcp = new TcpClient();
            try
            {
                if (!tcp.ConnectAsync(address, port).Wait(ConnectTimeout))
                {
                    throw new TimeoutException("timed out");
                }
            }
            catch (Exception e)
            {
                tcp.Dispose();
                Exception cause = e is AggregateException ? e.InnerException : e;
                throw new ConnectionException("Could not connect to " + address + ":" + port + ": " + cause.Message, cause);
            }
            m_tcp = tcp;
            m_stream = tcp.GetStream();
            m_received.Clear();
            m_channels.Clear();
            m_registered = false;
            m_quitting = false;
            IsConnected = true;
        }

        /// <summary>
        /// Sends NICK and USER and reads until the server has welcomed us. Characters IRC refuses are left out of the nick and
        /// user name; a taken nick gets "_" added, a refused one is shortened or becomes "Guest" and digits.
        /// </summary>
        public void Login(string nick, string realname, int usermode, string username)
        {
            Nickname = ValidNick(nick);
            string user = Regex.Replace(string.IsNullOrEmpty(username) ? Nickname : username, @"[^A-Za-z0-9_.-]", string.Empty);
            WriteLine("NICK " + Nickname);
            WriteLine("USER " + (user.Length > 0 ? user : "player") + " " + usermode + " * :" + realname);
            WaitFor(() => m_registered);
        }

        public void Join(string channel)
        {
            m_joining = true;
            WriteLine("JOIN " + channel);
        }

        private void WaitFor(Func<bool> done)
        {
            DateTime until = DateTime.UtcNow.AddMilliseconds(ReplyTimeout);
            while (IsConnected && !done() && DateTime.UtcNow < until)
            {
                Receive((int)(until - DateTime.UtcNow).TotalMilliseconds);
            }
        }

        /// <summary>
        /// Reads and handles what has arrived; when blocking, waits for at least one line. A join asked for is read to its end
        /// (names, then the channel list asked for after it, or a refusal) before returning, as Login waits for the welcome.
        /// </summary>
        public void ListenOnce(bool blocking)
        {
            Receive(blocking ? Timeout.Infinite : 0);
            WaitFor(() => !m_joining);
        }

        public void SendMessage(SendType type, string destination, string message)
        {
            double wait = SendDelay - (DateTime.UtcNow - m_lastMessageTime).TotalMilliseconds;
            if (wait > 0)
            {
                Thread.Sleep((int)Math.Ceiling(wait));
            }
            m_lastMessageTime = DateTime.UtcNow;
            string command = "PRIVMSG ";
            foreach (string line in message.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                WriteLine(command + destination + " :" + line);
            }
        }

        public string[] GetChannels()
        {
            return m_channels.Keys.ToArray();
        }

        /// <summary>A channel this client is in, or null.</summary>
        public Channel GetChannel(string name)
        {
            Channel channel;
            return name != null && m_channels.TryGetValue(name, out channel) ? channel : null;
        }

        /// <summary>The consumer is fed the server's channel list each time a join of this client has completed.</summary>
        public void RegisterChannelListConsumer(IListConsumer<ChannelInfo> consumer)
        {
            m_listConsumer = consumer;
        }

        public void Quit(string message)
        {
            m_quitting = true;
            WriteLine("QUIT :" + message);
        }

        public void Disconnect()
        {
            IsConnected = false;
            m_registered = false;
            m_joining = false;
            m_received.Clear();
            m_channels.Clear();
            m_namesFilling.Clear();
            m_listAfterNames.Clear();
            if (m_tcp != null)
            {
                m_tcp.Dispose();
                m_tcp = null;
                m_stream = null;
            }
        }

        private void WriteLine(string line)
        {
            if (!IsConnected)
            {
                RaiseError(null, "Not connected to a server.");
                return;
            }
            try
            {
                byte[] bytes = Encoding.GetBytes(line + "\r\n");
                m_stream.Write(bytes, 0, bytes.Length);
            }
            catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException)
            {
                Lost(e.Message);
            }
        }

        /// <summary>Reads what is there (waiting up to timeoutMs, -1 for ever, for a first line) and handles each full line.</summary>
        private void Receive(int timeoutMs)
        {
            bool handled = HandleLines();
            DateTime until = timeoutMs < 0 ? DateTime.MaxValue : DateTime.UtcNow.AddMilliseconds(timeoutMs);
            while (IsConnected)
            {
                try
                {
                    int waitMs = handled || timeoutMs == 0 ? 0
                        : timeoutMs < 0 ? 1000 : (int)Math.Max(0, (until - DateTime.UtcNow).TotalMilliseconds);
                    if (!m_tcp.Client.Poll(waitMs * 1000, SelectMode.SelectRead))
                    {
                        if (handled || DateTime.UtcNow >= until)
                        {
                            return;
                        }
                        continue;
                    }
                    int count = m_stream.Read(m_chunk, 0, m_chunk.Length);
                    if (count == 0)
                    {
                        if (m_quitting)
                        {
                            Disconnect();
                        }
                        else
                        {
                            Lost("closed by the server");
                        }
                        return;
                    }
                    m_received.AddRange(m_chunk.Take(count));
                }
                catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException)
                {
                    Lost(e.Message);
                    return;
                }
                handled |= HandleLines();
            }
        }

        private bool HandleLines()
        {
            bool handled = false;
            int end;
            while ((end = m_received.IndexOf((byte)'\n')) >= 0)
            {
                string line = Encoding.GetString(m_received.GetRange(0, end).ToArray()).TrimEnd('\r');
                m_received.RemoveRange(0, end + 1);
                if (line.Length > 0)
                {
                    Handle(line);
                    handled = true;
                }
            }
            return handled;
        }

        private void Handle(string line)
        {
            string rest = line;
            string prefix = null;
            if (rest.StartsWith(":", StringComparison.Ordinal))
            {
                int space = rest.IndexOf(' ');
                prefix = space < 0 ? rest.Substring(1) : rest.Substring(1, space - 1);
                rest = space < 0 ? string.Empty : rest.Substring(space + 1).TrimStart(' ');
            }
            string trailing = null;
            int colon = rest.StartsWith(":", StringComparison.Ordinal) ? 0 : rest.IndexOf(" :", StringComparison.Ordinal);
            if (colon >= 0)
            {
                trailing = rest.Substring(colon == 0 ? 1 : colon + 2);
                rest = rest.Substring(0, colon);
            }
            var args = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            string command = args.Count > 0 ? args[0].ToUpperInvariant() : string.Empty;
            args.RemoveRange(0, Math.Min(1, args.Count));
            if (trailing != null)
            {
                args.Add(trailing);
            }
            string first = args.Count > 0 ? args[0] : null;
            var data = new IrcMessageData
            {
                RawMessage = line,
                Message = trailing,
                Nick = prefix == null ? null : prefix.Contains("!") ? prefix.Substring(0, prefix.IndexOf('!'))
                    : prefix.Contains(".") ? null : prefix,
                Type = ReceiveType.Unknown
            };
            bool fromMe = data.Nick != null && string.Equals(data.Nick, Nickname, StringComparison.OrdinalIgnoreCase);
            int reply;
            if (int.TryParse(command, NumberStyles.None, CultureInfo.InvariantCulture, out reply))
            {
                HandleReply(reply, args);
            }
            else
            {
                switch (command)
                {
                    case "PING":
                        WriteLine("PONG :" + (trailing ?? first));
                        break;
                    case "PRIVMSG":
                        bool toChannel = IsChannelName(first);
                        data.Channel = toChannel ? first : null;
                        data.Type = trailing != null && trailing.StartsWith("\u0001", StringComparison.Ordinal) ? ReceiveType.Unknown
                            : toChannel ? ReceiveType.ChannelMessage : ReceiveType.QueryMessage;
                        break;
                    case "JOIN":
                        data.Channel = first;
                        data.Type = ReceiveType.Join;
                        if (fromMe)
                        {
                            m_channels[first] = new Channel(first);
                            m_listAfterNames.Add(first);
                        }
                        AddUser(first, data.Nick);
                        break;
                    case "PART":
                    case "KICK":
                        string leaving = command == "PART" ? data.Nick : args.ElementAtOrDefault(1);
                        if (string.Equals(leaving, Nickname, StringComparison.OrdinalIgnoreCase))
                        {
                            m_channels.Remove(first);
                        }
                        else if (GetChannel(first) != null)
                        {
                            GetChannel(first).Users.Remove(leaving ?? string.Empty);
                        }
                        break;
                    case "QUIT":
                        foreach (Channel channel in m_channels.Values)
                        {
                            channel.Users.Remove(data.Nick ?? string.Empty);
                        }
                        break;
                    case "NICK":
                        RenameUser(data.Nick, first);
                        break;
                    case "ERROR":
                        data.Type = ReceiveType.Error;
                        break;
                }
            }

            if (OnRawMessage != null)
            {
                OnRawMessage(this, new IrcEventArgs(data));
            }
            if (data.Type == ReceiveType.QueryMessage && OnQueryMessage != null)
            {
                OnQueryMessage(this, new IrcEventArgs(data));
            }
            else if (data.Type == ReceiveType.Join && OnJoin != null)
            {
                OnJoin(this, new JoinEventArgs(data, data.Channel));
            }
            else if (data.Type == ReceiveType.Error)
            {
                RaiseError(data, data.Message);
            }
        }

        private void HandleReply(int reply, List<string> args)
        {
            m_joining &= reply < 400;
            switch (reply)
            {
                case 1:
                    m_registered = true;
                    Nickname = args[0];
                    break;
                case 432:
                case 433:
                    if (!m_registered)
                    {
                        Nickname = reply == 433 ? AnotherNick(Nickname)
                            : Nickname.Length > 9 ? Nickname.Substring(0, 9) : "Guest" + m_random.Next(1000, 10000);
                        WriteLine("NICK " + Nickname);
                    }
                    break;
                case 322:
                    if (m_listConsumer != null && args.Count >= 3)
                    {
                        m_listConsumer.Add(new ChannelInfo(args[1]));
                    }
                    break;
                case 323:
                    m_joining = false;
                    if (m_listConsumer != null)
                    {
                        m_listConsumer.Finished();
                    }
                    break;
                case 353:
                    Channel named = args.Count >= 4 ? GetChannel(args[2]) : null;
                    if (named != null && ActiveChannelSyncing)
                    {
                        if (m_namesFilling.Add(named.Name))
                        {
                            named.Users.Clear();
                        }
                        foreach (string entry in args[3].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            string nick = entry.TrimStart('@', '+', '%', '&', '~');
                            named.Users[nick] = new ChannelUser(nick);
                        }
                    }
                    break;
                case 366:
                    string channelName = args.ElementAtOrDefault(1) ?? string.Empty;
                    m_namesFilling.Remove(channelName);
                    if (m_listAfterNames.Remove(channelName) && m_listConsumer != null)
                    {
                        m_listConsumer.Clear();
                        WriteLine("LIST");
                    }
                    else
                    {
                        m_joining = false;
                    }
                    break;
            }
        }

        private void AddUser(string channelName, string nick)
        {
            Channel channel = GetChannel(channelName);
            if (channel != null && nick != null && ActiveChannelSyncing)
            {
                channel.Users[nick] = new ChannelUser(nick);
            }
        }

        private void RenameUser(string oldNick, string newNick)
        {
            if (string.Equals(oldNick, Nickname, StringComparison.OrdinalIgnoreCase))
            {
                Nickname = newNick;
            }
            foreach (Channel channel in m_channels.Values)
            {
                ChannelUser user;
                if (oldNick != null && newNick != null && channel.Users.TryGetValue(oldNick, out user))
                {
                    channel.Users.Remove(oldNick);
                    user.Nick = newNick;
                    channel.Users[newNick] = user;
                }
            }
        }

        private string AnotherNick(string nick)
        {
            return nick.Length < 16 ? nick + "_" : nick.Substring(0, 11) + m_random.Next(1000, 10000);
        }

        private string ValidNick(string nick)
        {
            string clean = Regex.Replace(nick ?? string.Empty, @"[^A-Za-z0-9_\[\]\\`^{|}-]", string.Empty);
            return clean.Length == 0 || char.IsDigit(clean[0]) || clean[0] == '-' ? "Guest" + m_random.Next(1000, 10000) : clean;
        }

        private void Lost(string reason)
        {
            Disconnect();
            RaiseError(null, "Connection lost: " + reason);
        }

        private void RaiseError(IrcMessageData data, string message)
        {
            if (OnError != null)
            {
                OnError(this, new ErrorEventArgs(data, message));
            }
        }

        private static bool IsChannelName(string name)
        {
            return !string.IsNullOrEmpty(name) && "#&+!".IndexOf(name[0]) >= 0;
        }
    }
}
