using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs SDK callbacks on the main thread: the SDK's threads add actions, and they run in order in
/// the next Update. Instance must first be taken on the main thread, which creates its object.
/// </summary>
public class SdkActionQueue : MonoBehaviour
{
    private static SdkActionQueue _instance;
    private static readonly Queue<Action> _actions = new Queue<Action>();

    public static SdkActionQueue Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("SdkActionQueue");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<SdkActionQueue>();
            }
            return _instance;
        }
    }

    public static void Add(Action action)
    {
        lock (_actions)
        {
            _actions.Enqueue(action);
        }
    }

    void Update()
    {
        while (true)
        {
            Action action;
            lock (_actions)
            {
                if (_actions.Count == 0)
                {
                    return;
                }
                action = _actions.Dequeue();
            }
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
