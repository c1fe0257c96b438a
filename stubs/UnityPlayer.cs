// Stand-in for Unity's Android player (com.unity3d.player.UnityPlayer): the current activity,
// and UnitySendMessage, by which an Android plug-in answers a game object.
using System.Reflection;
using UnityEngine;

namespace com.unity3d.player
{
    public class UnityPlayerActivity
    {
        private readonly object window = new object();

        public object getWindow()
        {
            return window;
        }
    }

    public class UnityPlayer
    {
        public static UnityPlayerActivity currentActivity = new UnityPlayerActivity();

        // Calls the method with the message on the components of the live game object of that name.
        public static void UnitySendMessage(string gameObjectName, string methodName, string message)
        {
            GameObject go = GameObject.live.Find(g => g.name == gameObjectName);
            if (go == null)
            {
                Debug.Log("UnitySendMessage: no game object " + gameObjectName);
                return;
            }
            foreach (Component component in go.components)
            {
                MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, new[] { typeof(string) });
                if (method != null)
                    method.Invoke(component, new object[] { message });
            }
        }
    }
}
