// Stand-in for the Unity engine: AndroidJavaObject, a Java object reached through JNI. There is no Java VM: a call is
// logged (CallLog and the log) and answers the default, unless a stand-in plays that Java class (a C# type marked
// [JavaClass("java.name")], found in the loaded assemblies); then the call runs that type's C# member of the same
// name and argument count. Java objects handed back are wrapped, wrapped ones handed in are unwrapped.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public partial class AndroidJavaObject : IDisposable
    {
        /// <summary>Every Java call made, as "class.method(args)", in order.</summary>
        public static readonly List<string> CallLog = new List<string>();
        static Dictionary<string, Type> s_classes;

        static AndroidJavaObject() { Player.ResetHooks += () => { lock (CallLog) CallLog.Clear(); }; }

        readonly string _className;
        readonly Type _type;
        /// <summary>The C# object playing this Java object; null for a class handle or an unplayed class.</summary>
        public object Target { get; private set; }
        public string className { get { return _className; } }

        public AndroidJavaObject(string className, params object[] args)
        {
            _className = className;
            _type = FindClass(className);
            Record("<init>", args, _type != null);
            if (_type != null) Target = Construct(_type, Unwrap(args));
        }

        internal AndroidJavaObject(string className, bool classOnly)
        {
            _className = className;
            _type = FindClass(className);
        }

        AndroidJavaObject(object target)
        {
            Target = target;
            _type = target.GetType();
            _className = _type.GetCustomAttributes<JavaClassAttribute>().Select(a => a.Name).FirstOrDefault() ?? _type.FullName;
        }

        public static Type FindClass(string name)
        {
            lock (CallLog)
            {
                if (s_classes == null)
                {
                    s_classes = new Dictionary<string, Type>();
                    foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
                    {
                        Type[] types;
                        try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                        foreach (var t in types)
                            foreach (var attr in t.GetCustomAttributes<JavaClassAttribute>(false)) s_classes[attr.Name] = t;
                    }
                }
                return s_classes.TryGetValue(name, out var found) ? found : null;
            }
        }

        /// <summary>The Java object a C# stand-in object stands for (null stays null).</summary>
        public static AndroidJavaObject Wrap(object o)
        {
            if (o == null || o is AndroidJavaObject) return (AndroidJavaObject)o;
            return new AndroidJavaObject(o);
        }

        public void Call(string methodName, params object[] args) { Run(Target, methodName, args, false); }
        public T Call<T>(string methodName, params object[] args) { return As<T>(Run(Target, methodName, args, false)); }
        public void CallStatic(string methodName, params object[] args) { Run(null, methodName, args, true); }
        public T CallStatic<T>(string methodName, params object[] args) { return As<T>(Run(null, methodName, args, true)); }
        public T Get<T>(string fieldName) { return As<T>(Field(Target, fieldName, false)); }
        public T GetStatic<T>(string fieldName) { return As<T>(Field(null, fieldName, true)); }
        /// <summary>
        /// Dispose does nothing in this stub, whereas Unity's releases the JNI reference to the
        /// Java object.
        /// </summary>
        public void Dispose() { }
        public override string ToString() { return Target != null ? Target.ToString() : _className; }

        object Run(object target, string name, object[] args, bool isStatic)
        {
            args = args ?? new object[0];
            var flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            MethodInfo m = null;
            // The method is chosen by name, argument count and how many arguments fit the
            // parameter types. Unity instead builds a JNI signature from the C# argument types,
            // and a mismatch throws.
            if (_type != null && (isStatic || target != null))
                m = _type.GetMethods(flags).Where(x => x.Name == name && x.GetParameters().Length == args.Length)
                    .OrderByDescending(x => Fits(x.GetParameters(), args)).FirstOrDefault();
            Record(name, args, m != null);
            if (m == null) return null;
            try { return m.Invoke(target, ToParameters(m.GetParameters(), Unwrap(args))); }
            catch (TargetInvocationException e) { throw new AndroidJavaException(e.InnerException.Message, e.InnerException); }
        }

        object Field(object target, string name, bool isStatic)
        {
            var flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            // Properties count as fields here too, whereas Unity's Get reads only Java fields.
            MemberInfo f = _type == null || !isStatic && target == null ? null : (MemberInfo)_type.GetField(name, flags) ?? _type.GetProperty(name, flags);
            Record("get " + name, new object[0], f != null);
            if (f == null) return null;
            return f is FieldInfo fi ? fi.GetValue(target) : ((PropertyInfo)f).GetValue(target);
        }

        void Record(string name, object[] args, bool played)
        {
            string line = _className + "." + name + "(" + string.Join(", ", (args ?? new object[0]).Select(a => a == null ? "null" : a.ToString())) + ")";
            lock (CallLog) CallLog.Add(line);
            if (!played) Debug.Log("[java] " + line);
        }

        static int Fits(ParameterInfo[] ps, object[] args)
        {
            int n = 0;
            for (int i = 0; i < ps.Length; i++)
                if (args[i] == null || ps[i].ParameterType.IsInstanceOfType(args[i]) || ps[i].ParameterType.IsInstanceOfType(Unwrap(new[] { args[i] })[0])) n++;
            return n;
        }

        static object[] Unwrap(object[] args)
        {
            return (args ?? new object[0]).Select(a => a is AndroidJavaObject j && j.Target != null ? j.Target : a).ToArray();
        }

        static object Construct(Type t, object[] args)
        {
            var c = t.GetConstructors().Where(x => x.GetParameters().Length == args.Length).OrderByDescending(x => Fits(x.GetParameters(), args)).FirstOrDefault();
            if (c == null) throw new AndroidJavaException("no constructor of " + t.Name + " takes " + args.Length + " arguments", null);
            return c.Invoke(ToParameters(c.GetParameters(), args));
        }

        /// <summary>Fits the arguments to the parameters as JNI would: numbers widen or narrow, Java objects wrap or unwrap.</summary>
        internal static object[] ToParameters(ParameterInfo[] ps, object[] args)
        {
            var r = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                object a = args[i];
                Type p = ps[i].ParameterType;
                if (a == null || p.IsInstanceOfType(a)) r[i] = a;
                else if (p == typeof(AndroidJavaObject)) r[i] = Wrap(a);
                else if (a is AndroidJavaObject j && p.IsInstanceOfType(j.Target)) r[i] = j.Target;
                else if (a is IConvertible && (p.IsPrimitive || p == typeof(string))) r[i] = Convert.ChangeType(a, p);
                else r[i] = a;
            }
            return r;
        }

        static T As<T>(object o)
        {
            if (o == null) return typeof(T) == typeof(string) ? (T)(object)null : default(T);
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)Wrap(o);
            if (o is T t) return t;
            if (o is AndroidJavaObject j && j.Target is T jt) return jt;
            return (T)Convert.ChangeType(o, typeof(T));
        }
    }

    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message, Exception inner) : base(message, inner) { }
    }
}
