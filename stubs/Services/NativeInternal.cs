// Stand-in for the way a Unity iOS player links native plug-ins: [DllImport("__Internal")] means
// "the player's own executable". Here the engine host calls NativeInternal.Register for the game
// assembly, and "__Internal" then resolves to libgcidentity.so (the native Game Center identity
// stand-in built from stubs/native/gcidentity.c), found next to this assembly.
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static class NativeInternal
    {
        public const string LibraryFile = "libgcidentity.so";

        private static readonly HashSet<Assembly> registered = new HashSet<Assembly>();
        private static readonly object gate = new object();
        private static System.IntPtr handle;

        public static void Register(Assembly asm)
        {
            lock (gate)
            {
                if (asm == null || !registered.Add(asm))
                {
                    return;
                }
            }
            NativeLibrary.SetDllImportResolver(asm, Resolve);
        }

        private static System.IntPtr Resolve(string libraryName, Assembly asm, DllImportSearchPath? searchPath)
        {
            if (libraryName != "__Internal")
            {
                return System.IntPtr.Zero;
            }
            lock (gate)
            {
                if (handle == System.IntPtr.Zero)
                {
                    handle = NativeLibrary.Load(FindLibrary());
                }
                return handle;
            }
        }

        private static string FindLibrary()
        {
            string location = typeof(NativeInternal).Assembly.Location;
            if (!string.IsNullOrEmpty(location))
            {
                string beside = Path.Combine(Path.GetDirectoryName(location), LibraryFile);
                if (File.Exists(beside))
                {
                    return beside;
                }
            }
            return Path.Combine(System.AppContext.BaseDirectory, LibraryFile);
        }
    }
}
