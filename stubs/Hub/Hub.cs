/*
 * Stand-in NMDC hub, since no registry serves one: a console program that listens on 127.0.0.1 and
 * does what the client's jobs need of a hub. It sends $Lock and $HubName, checks the $Key, refuses
 * a nick in use with $ValidateDenide, asks registered nicks for their password ($GetPass, $MyPass,
 * $BadPass), greets logins with $Hello to all, answers $GetNickList, relays $MyINFO and chat to all
 * and $To: to its addressee, and sends $Quit to all when a user leaves.
 * Usage: mono Hub.exe <port> [operator,operator...] [nick:password,nick:password...]
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace QDC.StandInHub
{
    public class Hub
    {
        private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

        private class Peer
        {
            public TcpClient Client;
            public string Lock = "EXTENDEDPROTOCOL_" + Guid.NewGuid().ToString("N");
            public bool KeyChecked;
            public string Nick;       // set once logged in
            public string PendingNick; // a registered nick waiting for its password
            public string MyInfo;
        }

        private readonly TcpListener listener;
        private readonly List<string> operators = new List<string>();
        private readonly Dictionary<string, string> passwords = new Dictionary<string, string>();
        private readonly List<Peer> peers = new List<Peer>();
        private readonly Dictionary<string, Peer> users = new Dictionary<string, Peer>();

        public Hub(int port, string operatorList, string registeredList)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            operators.AddRange(operatorList.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
            foreach (string entry in registeredList.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                passwords[entry.Substring(0, entry.IndexOf(':'))] = entry.Substring(entry.IndexOf(':') + 1);
        }

        public int Port
        {
            get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
        }

        public static void Main(string[] args)
        {
            Hub hub = new Hub(int.Parse(args[0]), args.Length > 1 ? args[1] : "", args.Length > 2 ? args[2] : "");
            hub.Start();
            Console.WriteLine("Stand-in hub listening on 127.0.0.1:" + hub.Port);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            listener.Start();
            Thread accept = new Thread(Accept);
            accept.IsBackground = true;
            accept.Start();
        }

        // stops listening and drops every connection
        public void Stop()
        {
            listener.Stop();
            lock (users)
            {
                foreach (Peer peer in peers)
                    peer.Client.Close();
            }
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    Peer peer = new Peer();
                    peer.Client = listener.AcceptTcpClient();
                    Thread serve = new Thread(Serve);
                    serve.IsBackground = true;
                    serve.Start(peer);
                }
            }
            catch (Exception)
            {
                // stopped
            }
        }

        private void Serve(object o)
        {
            Peer peer = (Peer)o;
            lock (users)
            {
                peers.Add(peer);
                Send(peer, "$Lock " + peer.Lock + " Pk=StandInHub|$HubName Stand-in Hub|");
            }
            try
            {
                NetworkStream stream = peer.Client.GetStream();
                byte[] buffer = new byte[4096];
                string rest = "";
                int n, end;
                while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    rest += Latin1.GetString(buffer, 0, n);
                    while ((end = rest.IndexOf('|')) >= 0)
                    {
                        lock (users)
                            Handle(peer, rest.Substring(0, end));
                        rest = rest.Substring(end + 1);
                    }
                }
            }
            catch (Exception)
            {
                // the connection closed
            }
            lock (users)
            {
                peer.Client.Close();
                peers.Remove(peer);
                if (peer.Nick != null)
                {
                    users.Remove(peer.Nick);
                    Broadcast("$Quit " + peer.Nick + "|");
                }
            }
        }

        /// <summary>
        /// In this stub any command not matched below, such as $Search or $ConnectToMe, is dropped
        /// without an answer, unlike a working NMDC hub, which sends searches on to all users and
        /// connection requests to the user they name.
        /// </summary>
        private void Handle(Peer peer, string cmd)
        {
            if (cmd.StartsWith("$Key "))
            {
                peer.KeyChecked = cmd.Substring(5) == QDC.Parsing.Parsing.LockToKey(peer.Lock);
                if (!peer.KeyChecked)
                    peer.Client.Close();
            }
            else if (!peer.KeyChecked)
            {
                // nothing before a right key
            }
            else if (cmd.StartsWith("$ValidateNick ") && peer.Nick == null)
            {
                string nick = cmd.Substring(14);
                if (nick == "" || users.ContainsKey(nick))
                {
                    Send(peer, "$ValidateDenide " + nick + "|");
                }
                else if (passwords.ContainsKey(nick))
                {
                    peer.PendingNick = nick;
                    Send(peer, "$GetPass|");
                }
                else
                {
                    Login(peer, nick);
                }
            }
            else if (cmd.StartsWith("$MyPass ") && peer.PendingNick != null)
            {
                if (passwords[peer.PendingNick] == cmd.Substring(8) && !users.ContainsKey(peer.PendingNick))
                {
                    Login(peer, peer.PendingNick);
                }
                else
                {
                    Send(peer, "$BadPass|");
                    peer.Client.Close();
                }
            }
            else if (peer.Nick == null)
            {
                // the rest is for users logged in
            }
            else if (cmd == "$GetNickList")
            {
                StringBuilder answer = new StringBuilder("$NickList ");
                foreach (string nick in users.Keys)
                    answer.Append(nick + "$$");
                answer.Append("|" + OpList());
                foreach (Peer user in users.Values)
                    if (user.MyInfo != null)
                        answer.Append(user.MyInfo + "|");
                Send(peer, answer.ToString());
            }
            else if (cmd.StartsWith("$MyINFO $ALL " + peer.Nick + " "))
            {
                peer.MyInfo = cmd;
                Broadcast(cmd + "|");
            }
            else if (cmd.StartsWith("<" + peer.Nick + "> "))
            {
                Broadcast(cmd + "|");
            }
            else if (cmd.StartsWith("$To: ") && cmd.IndexOf(" From: " + peer.Nick + " $") > 5)
            {
                string to = cmd.Substring(5, cmd.IndexOf(" From: ") - 5);
                if (users.ContainsKey(to))
                    Send(users[to], cmd + "|");
            }
        }

        private void Login(Peer peer, string nick)
        {
            peer.Nick = nick;
            peer.PendingNick = null;
            users[nick] = peer;
            Broadcast("$Hello " + nick + "|");
            if (operators.Contains(nick))
                Broadcast(OpList());
        }

        private string OpList()
        {
            StringBuilder list = new StringBuilder("$OpList ");
            foreach (string nick in users.Keys)
                if (operators.Contains(nick))
                    list.Append(nick + "$$");
            return list.Append("|").ToString();
        }

        private void Broadcast(string text)
        {
            foreach (Peer user in users.Values)
                Send(user, text);
        }

        private static void Send(Peer peer, string text)
        {
            try
            {
                byte[] bytes = Latin1.GetBytes(text);
                peer.Client.GetStream().Write(bytes, 0, bytes.Length);
            }
            catch (Exception)
            {
                // its reader ends it
            }
        }
    }
}
