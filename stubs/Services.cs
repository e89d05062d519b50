// Shared by the service stand-ins (ads, Facebook, in-app purchases): the real SDKs answer a frame
// or more later on the main thread, so their callbacks are queued here and run by a hidden object
// kept across scenes. AdState is the loading and showing that the ad stand-ins share.
using System;
using System.Collections.Generic;
using UnityEngine;

internal class ServiceCallbacks : MonoBehaviour
{
    private static ServiceCallbacks runner;
    private readonly List<Action> queue = new List<Action>();

    /// <summary>Runs the callback in a later frame.</summary>
    internal static void Later(Action callback)
    {
        if (!runner)
        {
            GameObject hidden = new GameObject("ServiceCallbacks") { hidden = true };
            DontDestroyOnLoad(hidden);
            runner = hidden.AddComponent<ServiceCallbacks>();
        }
        runner.queue.Add(callback);
    }

    private void Update()
    {
        Action[] due = queue.ToArray();
        queue.Clear();
        foreach (Action callback in due)
        {
            callback();
        }
    }
}

/// <summary>
/// An ad that fills a frame after it is asked for, and is used up when shown; a released ad no
/// longer fills.
/// </summary>
internal class AdState
{
    internal bool loaded;
    private bool released;

    internal void Load(Action onLoaded)
    {
        ServiceCallbacks.Later(() =>
        {
            if (released)
            {
                return;
            }
            loaded = true;
            onLoaded();
        });
    }

    internal void Release()
    {
        released = true;
        loaded = false;
    }

    internal bool Show(Action onShown)
    {
        if (!loaded)
        {
            return false;
        }
        loaded = false;
        ServiceCallbacks.Later(onShown);
        return true;
    }
}
