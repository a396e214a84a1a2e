/*
 * Before the first scene loads, this makes Unity assertions throw and instantiates the MainCamera
 * and GameManager prefabs from Resources.
 */
using System;
using UnityEngine;
using UnityEngine.Assertions;

public class RuntimeInitialize
{
    [RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.BeforeSceneLoad)]
    public static void BeforeSceneLoad()
    {
        Assert.raiseExceptions = true;
        // The camera is created before the GameManager.
        UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/MainCamera"));
        UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/GameManager"));
    }
}
