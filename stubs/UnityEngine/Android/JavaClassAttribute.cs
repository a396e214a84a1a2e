// Stand-in for the Java side of the Unity player: marks a C# type that plays a Java class (by its Java name) for
// AndroidJavaObject, AndroidJavaClass and AndroidJavaProxy. There is no Java VM.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class JavaClassAttribute : Attribute
    {
        public string Name { get; }
        public JavaClassAttribute(string name) { Name = name; }
    }
}
