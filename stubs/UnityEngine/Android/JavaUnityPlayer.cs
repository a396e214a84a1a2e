// Stand-in for the Java side of the Unity player (com.unity3d.player.UnityPlayer): the current activity, and
// UnitySendMessage, by which Java code calls a method on a GameObject by name (run on the main thread).
namespace UnityEngine
{
    [JavaClass("com.unity3d.player.UnityPlayer")]
    public class JavaUnityPlayer
    {
        public static readonly JavaActivity currentActivity = new JavaActivity();

        public static void UnitySendMessage(string gameObjectName, string methodName, string message)
        {
            GameObject go = GameObject.Find(gameObjectName);
            if (go == null)
            {
                Debug.LogWarning("UnitySendMessage: GameObject " + gameObjectName + " not found");
                return;
            }
            go.SendMessage(methodName, message, SendMessageOptions.DontRequireReceiver);
        }
    }
}
