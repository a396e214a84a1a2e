// Stand-in for the Unity engine: AndroidJavaClass, a handle on a Java class for its static members.
namespace UnityEngine
{
    public partial class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true) { }
    }
}
