/*
 * Receives payment results as comma-separated text on a persistent Unity object and passes the
 * paid id to the callbacks most recently registered with SetCallback, as an int, as the matching
 * name from product, or both. Callers register before paying; handleResult fires the callbacks
 * once and then clears them. When Evledex4Unity.debug is set, SetCallback answers at once with the
 * _id or _pay values that Evledex4Unity.Pay stored.
 */
using System;
using UnityEngine;

public class AdPayCallback : MonoBehaviour
{
    public static string _pay = "";
    public static string[] product = new string[]{
        "product_1",
        "product_2",
        "product_3",
        "product_4",
        "product_5",
        "product_6",
        "product_7",
        "product_8",
        "product_9",
        "product_10"
    };

    private Action<string> callback_Str;
    private Action<int> callback_Int;

    private static AdPayCallback mInstance;

    public static AdPayCallback Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new AdPayCallback();
            }
            return mInstance;
        }
    }

    private void Awake()
    {
        Debug.Log("+++AdPayCallback Awake: ");
        mInstance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void handleResult(string result)
    {
        Debug.Log("+++AdPayCallback handleResult: " + result);
        if (!string.IsNullOrEmpty(result))
        {
            string[] str = result.Split(',');

            // Only a first field of "1" is acted on; for "1,3" the id is 3, giving callback_Int(3)
            // and callback_Str("product_4").
            if (str[0].Equals("1"))
            {
                Debug.Log("+++AdPayCallback payId : " + str[1]);
                if(callback_Int != null || callback_Str != null)
                {
                    int id = int.Parse(str[1]);
                    if (callback_Int != null)
                        callback_Int(id);
                    if (callback_Str != null)
                        callback_Str(product[id]);
                    // Clearing both callbacks means each registration serves one result, and a
                    // later result with none registered is only logged.
                    callback_Int = null;
                    callback_Str = null;
                }
            }
        }
    }
    public static int _id = 0;
    public void SetCallback(Action<string> action)
    {
        callback_Str = action;
        if(Evledex4Unity.debug)
        {
            callback_Str(_pay);
        }
    }
    public void SetCallback(Action<int> action)
    {
        callback_Int = action;
        if (Evledex4Unity.debug)
        {
            callback_Int(_id);
        }
    }
}
