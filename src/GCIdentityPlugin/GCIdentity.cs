/*
 * Wraps a natively linked _GenerateIdentity call, passing it a game object name, and splits an
 * identity string into its semicolon-separated fields.
 */
using System.Runtime.InteropServices;
using UnityEngine;

namespace GCIdentityPlugin
{
    public class GCIdentity
    {
        [DllImport("__Internal")]
        private static extern void _GenerateIdentity(string gameObjectName);

        public static void GenerateIdentity(string gameObjectName)
        {
            _GenerateIdentity(gameObjectName);
        }

        public static string[] ParseIdentity(string identity)
        {
            return identity.Split(';');
        }
    }
}
