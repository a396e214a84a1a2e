// Stand-in for the Unity player's loading of native plugins: a [DllImport] library of the game is
// looked up in the player's plugin folder (Plugins/ beside the program) before the system's own
// libraries, as Unity does (Linux's libutil would otherwise be found for "util").
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    internal static class NativePlugins
    {
        static readonly HashSet<Assembly> s_registered = new HashSet<Assembly>();

        public static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Plugins"); } }

        public static void Register(Assembly assembly)
        {
            lock (s_registered)
            {
                if (!s_registered.Add(assembly)) return;
                NativeLibrary.SetDllImportResolver(assembly, Resolve);
            }
        }

        static IntPtr Resolve(string name, Assembly assembly, DllImportSearchPath? path)
        {
            foreach (var file in new[] { "lib" + name + ".so", name + ".so", name + ".dll", "lib" + name + ".dylib" })
            {
                string full = Path.Combine(Folder, file);
                if (File.Exists(full)) return NativeLibrary.Load(full);
            }
            return IntPtr.Zero;
        }
    }
}
