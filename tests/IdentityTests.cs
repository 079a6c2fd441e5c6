/*
 * Checks that GCIdentity.GenerateIdentity passes the object name to the native library named by
 * NativeInternal.LibraryFile, read back as UTF-8, and that ParseIdentity keeps the empty field
 * between two semicolons, giving four parts.
 */
using System.Runtime.InteropServices;
using GCIdentityPlugin;
using Xunit;

// The Game Center identity plug-in reaches the native stand-in loaded for "__Internal".
public class IdentityTests
{
    [DllImport(UnityEngine.NativeInternal.LibraryFile)]
    private static extern System.IntPtr _LastIdentityRequest();

    [Fact]
    public void GenerateIdentityReachesTheNativeStandInAndParseSplitsOnSemicolons()
    {
        TestScene.Start();

        GCIdentity.GenerateIdentity("GameCenterLoader");

        Assert.Equal("GameCenterLoader", Marshal.PtrToStringUTF8(_LastIdentityRequest()));
        Assert.Equal(new[] { "player", "key", "", "sig" }, GCIdentity.ParseIdentity("player;key;;sig"));
    }
}
