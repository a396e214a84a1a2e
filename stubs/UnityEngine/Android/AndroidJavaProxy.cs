// Stand-in for the Unity engine: AndroidJavaProxy, a C# object implementing a Java interface. The Java side calls
// it through Invoke, which finds the C# method by name and argument count; a test (or a plug-in's Java-side
// stand-in) calls Invoke to play the Java side's callback.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public partial class AndroidJavaProxy
    {
        public readonly AndroidJavaClass javaInterface;

        public AndroidJavaProxy(string javaInterface) : this(new AndroidJavaClass(javaInterface)) { }
        public AndroidJavaProxy(AndroidJavaClass javaInterface) { this.javaInterface = javaInterface; }

        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            args = args ?? new object[0];
            MethodInfo m = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length);
            if (m == null)
            {
                Debug.LogWarning("AndroidJavaProxy " + javaInterface.className + " has no method " + methodName);
                return null;
            }
            object r = m.Invoke(this, AndroidJavaObject.ToParameters(m.GetParameters(), args));
            return AndroidJavaObject.Wrap(r);
        }
    }
}
