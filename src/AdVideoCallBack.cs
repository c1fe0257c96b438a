/*
 * Keeps one game action and runs it when the video ad SDK reports a result whose first
 * comma-separated field is "1", then drops it so it fires once; with Evledex4Unity.debug set,
 * SetCallback runs the action at once.
 */
using System;
using UnityEngine;

public class AdVideoCallBack : MonoBehaviour
{
    private Action callback;

    private static AdVideoCallBack mInstance;

    public static AdVideoCallBack Instance
    {
        get
        {
            if (mInstance == null)
            {
                // An instance made with new has no game object; the Awake of a component added
                // later replaces it.
                mInstance = new AdVideoCallBack();
            }
            return mInstance;
        }
    }

    private void Awake()
    {
        Debug.Log("+++AdVideoCallBack Awake: ");
        mInstance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void handleResult(string result)
    {
        Debug.Log("+++AdVideoCallBack handleResult: " + result);
        if (!string.IsNullOrEmpty(result))
        {
            string[] str = result.Split(',');

            // A result whose first field is not "1" keeps the action for the next report.
            if (str[0].Equals("1"))
            {
                if (callback != null)
                    callback();
                callback = null;
            }
        }
    }

    public void SetCallback(Action action)
    {
        callback = action;
        if (Evledex4Unity.debug)
        {
            callback();
        }
    }
}
