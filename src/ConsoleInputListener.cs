/*
 * Provides a remote command console. A background thread accepts TCP connections on a loopback
 * port picked by the operating system, reads text up to an <EOF> marker and queues it. A coroutine
 * on a persistent GameObject then takes one queued line per frame on Unity's main thread. Each
 * line is split on spaces, and its first word is matched against commands registered through
 * ListenFor. The remaining words are converted to the registered method's parameter types before
 * the method is invoked by reflection. The Input list is the state shared between the two threads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using Debug = UnityEngine.Debug;

public static class ConsoleInputListener
{
    /// <summary>
    /// Lines received by the socket thread, oldest first, waiting for the main thread.
    /// </summary>
    private static readonly List<string> Input = new List<string>();

    /// <summary>
    /// Registered commands in registration order; lookup stops at the first entry whose name and
    /// argument count both match, so an earlier registration wins over later ones with the same
    /// name and arity.
    /// </summary>
    private static readonly List<Call> Methods = new List<Call>();

    /// <summary>
    /// Also serves as the already-set-up flag: it is assigned last in SetupMainListener, and a
    /// non-null value makes later calls return immediately.
    /// </summary>
    private static MonoBehaviour _blankMonoBehaviour;
    private static IPEndPoint _localEndPoint;
    private static Socket _listener;

    public static void SetupMainListener()
    {
        if (_blankMonoBehaviour != null)
            return;
        if (!Development)
            return;

        // Port 0 lets the operating system pick a free port; the chosen port is logged after
        // binding so a client can find it.
        _localEndPoint = new IPEndPoint(IPAddress.Loopback, 0);
        _listener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

        Thread th = new Thread(PortListenerThread);
        // Background thread, so the endless accept loop doesn't keep the process alive on exit.
        th.IsBackground = true;
        th.Start();

        ListenFor("Help", ListMethods);
        ListenFor("ReportBug", Vanadium.IngameReportBug.Toggle);

        // The coroutine needs a MonoBehaviour host; DontDestroyOnLoad keeps it running across
        // scene loads.
        var obj = new GameObject("ConsoleInputListener");
        UnityEngine.Object.DontDestroyOnLoad(obj);
        _blankMonoBehaviour = obj.AddComponent<EmptyMonoBehaviour>();
        _blankMonoBehaviour.StartCoroutine(MainThreadHookup());

    }

    /// <summary>
    /// Always true, so every Development guard here lets setup and registration through.
    /// </summary>
    private static bool Development => true;

    private static void PortListenerThread()
    {
        byte[] bytes = new Byte[1024];

        try
        {
            _listener.Bind(_localEndPoint);
            // Backlog of 10 pending connections; each connection is handled to completion before
            // the next Accept.
            _listener.Listen(10);

            // Log out the bound local address to be used
            // in the escape port tool
            if (_listener.LocalEndPoint != null)
                Debug.LogFormat("CIL is listening on port {0} ({1})",
                    ((IPEndPoint)_listener.LocalEndPoint).Port,
                    ((IPEndPoint)_listener.LocalEndPoint).ToString());
            else
                Debug.Log("Local end point is null");

            // Start listening for connections.
            for (;;)
            {
                // Program is suspended while waiting for an incoming connection.
                Socket handler;
                try
                {
                    handler = _listener.Accept();
                }
                catch (SocketException e)
                {
                    Debug.LogFormat("SocketException : {0}", e.ToString());
                    // A failed Accept skips to the next connection instead of ending the listener
                    // thread.
                    continue;
                }
                catch (ThreadAbortException e)
                {
                    Debug.LogFormat("ThreadAbortException : {0}", e.ToString());
                    continue;
                }

                // An incoming connection needs to be processed.
                try
                {
                    string data = null;
                    // Accumulates 1024-byte chunks until the peer closes (zero bytes) or the text
                    // contains <EOF>; "Help<EOF>" arriving in one packet ends the loop after a
                    // single Receive.
                    while (true)
                    {
                        int bytesRec = handler.Receive(bytes);
                        if (bytesRec == 0)
                            break;
                        data += Encoding.ASCII.GetString(bytes,0,bytesRec);
                        if (data.IndexOf("<EOF>", StringComparison.Ordinal) > -1)
                        {
                            break;
                        }
                    }

                    // Queue the data for the main thread.
                    if(!string.IsNullOrEmpty(data) && data.IndexOf("<EOF>", StringComparison.Ordinal) > -1)
                    {
                        // Everything from the first <EOF> onward is dropped, so "Help<EOF>" queues
                        // "Help"; text without the marker is never queued but is still echoed
                        // back.
                        data = data.Remove(data.IndexOf("<EOF>", StringComparison.Ordinal));
                        lock (Input)
                        {
                            Input.Add(data);
                        }
                    }

                    // Echo the data back to the client.
                    byte[] msg = Encoding.ASCII.GetBytes(data ?? string.Empty);

                    handler.Send(msg);
                    handler.Shutdown(SocketShutdown.Both);
                }
                catch (SocketException e)
                {
                    Debug.LogFormat("SocketException : {0}", e.ToString());
                }
                finally
                {
                    // Closes the connection even when receiving or sending threw.
                    handler.Close();
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    private static IEnumerator MainThreadHookup()
    {
        for (;;)
        {
            // Yielding first means at most one line is processed per frame.
            yield return null;

            if (Input.Count == 0)
                continue;

            ProcessNextLine();
        }
        // ReSharper disable once IteratorNeverReturns
    }

    private static void ProcessNextLine()
    {
        string nextLine;
        lock (Input)
        {
            nextLine = Input[0];
            Input.RemoveAt(0);
        }

        Debug.Log("Got remote input: " + nextLine);

        var components = nextLine.Split(' ');
        var error = "No matches found!";
        bool found = false;

        foreach (var method in Methods)
        {
            // Command names match case-insensitively, so "help" runs Help.
            if (!string.Equals(method.CallName, components[0], StringComparison.OrdinalIgnoreCase))
                continue;

            var parameters = method.Method.GetParameters();

            // A wrong argument count records the error and keeps searching, which lets one name be
            // registered for several arities.
            if (parameters.Length != components.Length - 1)
            {
                error = $"Argument count mismatch: expected {parameters.Length} arguments and got {components.Length - 1}";
                continue;
            }

            var args = new object[parameters.Length];
            for (int i = 0; i < args.Length; i++)
            {
                try
                {
                    // Each word goes through Convert.ChangeType, so "SetX 2.5" against an
                    // Action<float> becomes 2.5f; a failed conversion logs and abandons the whole
                    // line without the final no-match error.
                    args[i] = Convert.ChangeType(components[i + 1], parameters[i].ParameterType);
                }
                catch (Exception)
                {
                    Debug.LogError($"couldn't parse '{components[i+1]}' to type {parameters[i].ParameterType}");
                    return;
                }
            }

            try
            {
                // MethodTarget is the delegate's target, which is null for static methods.
                method.Method.Invoke(method.MethodTarget, args);
            }
            catch (Exception e)
            {
                // An exception from the command is logged, but the line still counts as handled.
                Debug.LogException(e);
            }

            found = true;
            break;
        }

        if (!found)
        {
            Debug.LogError($"Couldn't parse command '{nextLine}': {error}");
        }
    }

    public static void ListenFor(string callName, Action<int, string> method)
    {
        if (!Development)
            return;

        ListenFor(callName, method.Target, method.Method);
    }

    public static void ListenFor(string callName, Action<int> method)
    {
        if (!Development)
            return;

        ListenFor(callName, method.Target, method.Method);
    }

    public static void ListenFor<T>(string callName, Action<T> method)
    {
        if (!Development)
            return;

        ListenFor(callName, method.Target, method.Method);
    }


    public static void ListenFor<T1, T2>(string callName, Action<T1, T2> method)
    {
        if (!Development)
            return;

        ListenFor(callName, method.Target, method.Method);
    }

    public static void ListenFor<T1, T2, T3>(string callName, Action<T1, T2, T3> method)
    {
        if (!Development)
            return;

        ListenFor(callName, method.Target, method.Method);
    }

    public static void ListenFor(string callName, Action<float> method)
    {
        if (!Development)
            return;

        ListenFor(callName, method.Target, method.Method);
    }

    public static void ListenFor(string callName, Action<string> method)
    {
        if (!Development)
            return;

        ListenFor(callName, method.Target, method.Method);
    }

    public static void ListenFor(string callName, Action method)
    {
        if (!Development)
            return;

        ListenFor(callName, method.Target, method.Method);
    }

    /// <summary>
    /// The public overloads differ only in delegate type; each unpacks its delegate into a target
    /// and a MethodInfo here.
    /// </summary>
    private static void ListenFor(string callName, object methodTarget, MethodInfo method)
    {
        Methods.Add(new Call(callName, methodTarget, method));
    }

   
    /// <summary>
    /// Logs every command in a single message, with each parameter written as name(TypeName); a
    /// float parameter named speed shows as "speed(Single)".
    /// </summary>
    private static void ListMethods()
    {
        string debugMessage = "ALL METHODS:";
        foreach (var method in Methods)
        {
            debugMessage += "\n" + method.CallName;
            foreach (var param in method.Method.GetParameters())
            {
                debugMessage += $" {param.Name}({param.ParameterType.Name})";
            }
        }
        Debug.Log(debugMessage);
    }

    /// <summary>
    /// One registered command: its console name plus the target and method to invoke.
    /// </summary>
    private class Call
    {
        public readonly string CallName;
        public readonly object MethodTarget;
        public readonly MethodInfo Method;

        public Call(string callName, object methodTarget, MethodInfo method)
        {
            CallName = callName;
            MethodTarget = methodTarget;
            Method = method;
        }
    }
}
