// Stand-in for the Java side of the Unity player: the game's Android activity. It runs what is handed to its UI
// thread at once and is its own application context; its other methods are not played (logged, default answer).
namespace UnityEngine
{
    [JavaClass("android.app.Activity")]
    public class JavaActivity
    {
        public void runOnUiThread(AndroidJavaRunnable runnable) { runnable(); }
        public JavaActivity getApplicationContext() { return this; }
    }
}
