// Stand-in for the Unity engine: AndroidJavaRunnable, a C# delegate handed to Java as a java.lang.Runnable.
namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();
}
