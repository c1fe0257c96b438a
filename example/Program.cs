// The start: the game's part, on the stand-ins in stubs/.
using UnityEngine;

Evledex4Unity bridge = Evledex4Unity.Instance;
bridge.ShowBanner("bottom");

AdVideoCallBack.Instance.SetCallback(() => bridge.VideoCallback_Weapon(() => Debug.Log("+++ Bike unlocked")));
bridge.ShowVideoAd("bike");

bool bought = false;
AdPayCallback.Instance.SetCallback((int id) => bought = true);
bridge.Pay("product_2");
Debug.Log(bought ? "+++ Bought product_2" : "+++ Nothing was bought: the payment was answered unpaid");
