/*
 * Keeps one TCP session to the game server, whose host and port come from the streaming-assets
 * server list. Socket work runs on Worker threads, while received messages, the connected event
 * and progress-panel hiding are queued as actions that Update runs on its caller's thread. Every
 * shared field is guarded by locker, and Close bumps generation so that a connect or read loop
 * started earlier discards its result. Send queues messages while no session exists and starts a
 * connect. A reply type passed to Send shows the progress panel until a message of that type is
 * handled or the connection is lost.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Xml;
using UnityEngine;
using Net;

/// <summary>
/// The game-server connection. Socket I/O runs on Worker's threads; received messages are queued
/// and handled on the main thread in Update.
/// </summary>
public class Client2Gs : Manager
{
    public static readonly Client2Gs Ins = new Client2Gs();

    private readonly object locker = new object();
    private readonly Queue<Message> outgoing = new Queue<Message>();
    private readonly Queue<Action> received = new Queue<Action>();
    /// <summary>
    /// Reply types still expected, one entry per Send with a reply, so the same type awaited twice
    /// needs two replies before the panel hides.
    /// </summary>
    private readonly List<Type> awaited = new List<Type>();
    private Session session;
    private bool connecting;
    /// <summary>
    /// Close increments this; each worker task carries the value it started with and drops its
    /// result when they differ.
    /// </summary>
    private int generation;

    /// <summary>
    /// The HTTP host of the settings file ("http://host:port"), or null when it names none.
    /// </summary>
    public static string HttpHost
    {
        get
        {
            XmlElement server = ReadServer();
            // A trailing slash is trimmed, and an absent or empty attribute yields null.
            string http = server == null ? null : server.GetAttribute("http").TrimEnd('/');
            return string.IsNullOrEmpty(http) ? null : http;
        }
    }

    private static XmlElement ReadServer()
    {
        try
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(Utils.GetStreamingAssetPath(GameConst.ServerListPath));
            return doc.SelectSingleNode("/ServerList/Server") as XmlElement;
        }
        catch (Exception e)
        {
            Debug.LogError("ServerList: " + e.Message);
            return null;
        }
    }

    public bool Busy
    {
        // True while a connect is under way, any reply is awaited, or handled actions are still
        // waiting for Update.
        get { lock (locker) { return connecting || awaited.Count > 0 || received.Count > 0; } }
    }

    /// <summary>
    /// The protocol carries no version; the settings are read at each Connect.
    /// </summary>
    public void Init(string version)
    {
    }

    public bool Connected()
    {
        lock (locker) { return session != null; }
    }

    public void Connect()
    {
        // The list is read before taking the lock because it does file I/O. A missing or
        // unreadable list ends in Lost, which drops queued messages.
        XmlElement server = ReadServer();
        lock (locker)
        {
            if (session != null || connecting) return;
            if (server == null)
            {
                Lost();
                return;
            }
            connecting = true;
            // The current generation is captured so DoConnect can tell whether Close ran in the
            // meantime.
            int gen = generation;
            string host = server.GetAttribute("host");
            int port = int.Parse(server.GetAttribute("port"));
            Worker.Ins.Post(() => DoConnect(gen, host, port));
        }
    }

    private void DoConnect(int gen, string host, int port)
    {
        TcpClient tcp = new TcpClient();
        try
        {
            tcp.NoDelay = true;
            tcp.Connect(host, port);
        }
        catch (Exception e)
        {
            tcp.Close();
            Debug.LogError("connect " + host + ":" + port + " failed: " + e.Message);
            lock (locker)
            {
                // Only a still-current attempt reports the loss; a failure after Close is ignored.
                if (gen == generation) Lost();
            }
            return;
        }
        Session s = new Session(tcp.GetStream(), this);
        Message[] queued;
        lock (locker)
        {
            // Close ran during the connect, so the new stream is closed instead of installed.
            if (gen != generation)
            {
                s.Close();
                return;
            }
            session = s;
            connecting = false;
            // The connected event is queued rather than raised, so it runs in Update and not on
            // the worker thread.
            received.Enqueue(() => { if (OnlineEvent.onConnectedGs != null) OnlineEvent.onConnectedGs(); });
            // Messages sent before the session existed are taken under the lock, then written in
            // order outside it before the read loop starts.
            queued = outgoing.ToArray();
            outgoing.Clear();
        }
        foreach (Message m in queued) Write(s, m);
        Worker.Ins.Start(() => ReadLoop(s));
    }

    private void ReadLoop(Session s)
    {
        try
        {
            // ReadOne returns false at end of stream, and an exception also ends the loop, so
            // either way the session is closed.
            while (s.ReadOne()) {}
        }
        catch (Exception) {}
        s.Close();
        lock (locker)
        {
            // A session already replaced or cleared by Close is not reported as lost.
            if (session != s) return;
            session = null;
            Lost();
        }
    }

    private static void Write(Session s, Message msg)
    {
        try
        {
            s.Send(msg);
        }
        catch (Exception e)
        {
            Debug.LogError("send " + msg.GetType().Name + " failed: " + e.Message);
        }
    }

    public void dispatchMessage(Session s, Message msg)
    {
        lock (locker)
        {
            // Messages from a session that is no longer current are dropped.
            if (session == s) received.Enqueue(() => Handle(msg));
        }
    }

    private void Handle(Message msg)
    {
        try
        {
            msg.handle();
        }
        finally
        {
            bool hide;
            // Only the last awaited reply hides the panel, and this runs even when handle throws.
            lock (locker) { hide = awaited.Remove(msg.GetType()) && awaited.Count == 0; }
            if (hide) ViewMgr.Ins.HideView<ProgressPanel>();
        }
    }

    /// <summary>
    /// Under the lock: no connection or it was lost, so queued messages are dropped and awaited
    /// replies will not come.
    /// </summary>
    private void Lost()
    {
        connecting = false;
        outgoing.Clear();
        // With no awaited reply the panel is left alone. Otherwise hiding it is queued for Update,
        // because Lost also runs on worker threads.
        if (awaited.Count == 0) return;
        awaited.Clear();
        received.Enqueue(() => ViewMgr.Ins.HideView<ProgressPanel>());
    }

    public void Update()
    {
        while (true)
        {
            Action a;
            lock (locker)
            {
                // The lock is held only to dequeue, so the actions run outside it and may call
                // Send or Close.
                if (received.Count == 0) return;
                a = received.Dequeue();
            }
            a();
        }
    }

    public void Send(Message msg)
    {
        Send(msg, null);
    }

    public void Send(Message msg, Type reply)
    {
        bool connect;
        lock (locker)
        {
            if (reply != null) awaited.Add(reply);
            Session s = session;
            if (s != null)
            {
                // The write goes to the session captured now and runs on a worker thread.
                Worker.Ins.Post(() => Write(s, msg));
            }
            else
            {
                outgoing.Enqueue(msg);
            }
            // A connect starts only when there is no session and none is under way. It runs after
            // the lock is released so its file read is not done under the lock.
            connect = s == null && !connecting;
        }
        // The panel is shown even when the message is only queued.
        if (reply != null) ViewMgr.Ins.ShowTopView<ProgressPanel>();
        if (connect) Connect();
    }

    public void Close()
    {
        Session s;
        lock (locker)
        {
            generation++;
            s = session;
            session = null;
            connecting = false;
            // Pending actions, including handled replies and the connected event, are discarded;
            // awaited and outgoing are kept until CleanPendingMessage.
            received.Clear();
        }
        if (s != null) s.Close();
    }

    public void CleanPendingMessage()
    {
        lock (locker)
        {
            outgoing.Clear();
            awaited.Clear();
        }
    }
}
