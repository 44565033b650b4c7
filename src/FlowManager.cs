using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Moves between the game's views on flow actions.
/// </summary>
public class FlowManager : SingletonComponent<FlowManager>
{
    /// <summary>
    /// No flow table is loaded yet, so an action is only logged and reported as not triggered.
    /// </summary>
    public bool TriggerAction(string actionKey, Dictionary<string, object> arguments = null, Action onFinish = null, LoadSceneMode loadSceneMode = LoadSceneMode.Single)
    {
        Debug.Log("FlowManager: action " + actionKey + " (" + loadSceneMode + ") has no flow to run.");
        return false;
    }
}
