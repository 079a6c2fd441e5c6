// Stand-in for the FSG.iOSKeychain plug-in (the device keychain): string values by key, kept in
// "keychain.json" in the data folder (written on each SetValue, and when the program ends).
// GetValue answers "" for a key never set. A change of data folder reads that folder's file.
namespace FSG.iOSKeychain
{
    public static class Keychain
    {
        private static readonly UnityEngine.DataFolderValues Values = new UnityEngine.DataFolderValues("keychain.json");

        public static void SetValue(string key, string value)
        {
            Values.Set(key, value);
            Values.Save();
        }

        public static string GetValue(string key)
        {
            return Values.GetString(key, string.Empty);
        }
    }
}
