using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs actions on the main thread: QueueOnMainThread may be called from any thread, and the
/// queued actions run in order on the next Update of the "Loom" object, made on first use.
/// </summary>
public class Loom : MonoBehaviour
{
    static Loom _current;

    List<Action> m_actions = new List<Action>();
    List<Action> m_currentActions = new List<Action>();

    static Loom Current
    {
        get
        {
            if (_current == null)
            {
                _current = new GameObject("Loom").AddComponent<Loom>();
            }
            return _current;
        }
    }

    void Awake()
    {
        _current = this;
    }

    public static void QueueOnMainThread(Action action)
    {
        Loom loom = Current;
        lock (loom.m_actions)
        {
            loom.m_actions.Add(action);
        }
    }

    void Update()
    {
        lock (m_actions)
        {
            m_currentActions.Clear();
            m_currentActions.AddRange(m_actions);
            m_actions.Clear();
        }
        foreach (Action action in m_currentActions)
        {
            action();
        }
    }
}
