/*
 * Defers disposing GPU resources and other IDisposables until one real-time second passes with no
 * new requests. Each DisposeOf call moves the shared deadline. A single MEC coroutine waits frame
 * by frame until the deadline passes, then disposes and clears everything queued. A persistent
 * GameObject is created on demand so its OnDestroy can flush the queue. After that, requests are
 * disposed at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MEC;
using UnityEngine;
using UnityEngine.Rendering;
using Random = UnityEngine.Random;

public class DelayedDisposer : MonoBehaviour
{
    private static readonly List<IDisposable> ToDispose = new();

    private static DelayedDisposer _instance;
    private static CoroutineHandle _disposeRoutine;
    private static float _disposeAtTime;
    private static bool _instanceDestroyed;

    public static void DisposeOf(IDisposable toDispose)
    {
        if (_instanceDestroyed)
        {
            toDispose?.Dispose();
            return;
        }
        
        ToDispose.Add(toDispose);
        // Every new request pushes the deadline out, so a steady stream of requests keeps
        // postponing the flush.
        _disposeAtTime = Time.realtimeSinceStartup + 1;
        // Create the DelayedDisposer if it doesn't exist
        if (!_disposeRoutine.IsValid)
        {
            if (_instance == null)
            {
                var go = new GameObject("DelayedDisposer");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<DelayedDisposer>();
            }

            _disposeRoutine = Timing.RunCoroutine(DisposeCo());
        }
    }

    private static IEnumerator<float> DisposeCo()
    {
        while (_disposeAtTime > Time.realtimeSinceStartup)
        {
            yield return Timing.WaitForOneFrame;
        }

        // The handle is cleared before disposing, so a later DisposeOf starts a new routine.
        _disposeRoutine = CoroutineHandle.Null;
        foreach (var toDispose in ToDispose)
        {
            toDispose?.Dispose();
        }

        ToDispose.Clear();
    }

    private void OnDestroy()
    {
        _instanceDestroyed = true;
        foreach (var toDispose in ToDispose)
        {
            toDispose?.Dispose();
        }

        ToDispose.Clear();
    }
}
