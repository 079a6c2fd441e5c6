// Stand-in for the CloudOnce cloud-save library: a small working replacement on one device.
// Cloud variables (CloudPrefs.CloudInt, CloudString, CloudCurrencyInt) are keyed by their key
// string; Value reads the stored value or the variable's default and writes the value in memory.
// Cloud.Storage.Save() writes all values to "cloud.json" in the data folder, and they are also
// written when the program ends (Application.quitting). Cloud.Storage.Load() reads them back
// (from the file of the current data folder, when that folder changed or the file was changed by
// someone else; otherwise the values in memory are already the newest) and then raises
// OnCloudLoadComplete(true) at once, before it returns. Cloud.Initialize raises
// OnInitializeComplete at once and loads nothing. With one device there is nothing to merge, so
// PersistenceType is kept but changes nothing: the value assigned is the value stored.
using System;

namespace CloudOnce
{
    // How copies of a value from several devices would be merged (not used: one device).
    public enum PersistenceType
    {
        Latest,
        Highest,
        Lowest
    }

    public static class Cloud
    {
        internal static readonly UnityEngine.DataFolderValues Values = new UnityEngine.DataFolderValues("cloud.json");

        public static event Action OnInitializeComplete;
        public static event Action<bool> OnCloudLoadComplete;

        public static void Initialize(bool cloudSaveEnabled, bool autoSignIn, bool autoCloudLoad)
        {
            UnityEngine.Debug.Log("CloudOnce: initialized");
            Action handler = OnInitializeComplete;
            if (handler != null)
            {
                handler();
            }
        }

        public static class Storage
        {
            public static void Save()
            {
                Values.Save();
            }

            public static void Load()
            {
                Values.Current(true);
                Action<bool> handler = OnCloudLoadComplete;
                if (handler != null)
                {
                    handler(true);
                }
            }
        }
    }
}

namespace CloudOnce.CloudPrefs
{
    public sealed class CloudInt
    {
        private readonly string key;
        private readonly int defaultValue;

        public CloudInt(string key, PersistenceType persistenceType, int defaultValue)
        {
            this.key = key;
            this.defaultValue = defaultValue;
        }

        public int Value
        {
            get { return Cloud.Values.GetInt(key, defaultValue); }
            set { Cloud.Values.Set(key, value); }
        }
    }

    public sealed class CloudString
    {
        private readonly string key;
        private readonly string defaultValue;

        public CloudString(string key, PersistenceType persistenceType, string defaultValue)
        {
            this.key = key;
            this.defaultValue = defaultValue;
        }

        public string Value
        {
            get { return Cloud.Values.GetString(key, defaultValue); }
            set { Cloud.Values.Set(key, value); }
        }
    }

    // A currency balance. The real library reconciles gains and spends across devices; with one
    // device the value assigned is stored as it is (allowNegative is kept but not enforced).
    public sealed class CloudCurrencyInt
    {
        private readonly string key;
        private readonly int defaultValue;

        public CloudCurrencyInt(string key, int defaultValue, bool allowNegative)
        {
            this.key = key;
            this.defaultValue = defaultValue;
        }

        public int Value
        {
            get { return Cloud.Values.GetInt(key, defaultValue); }
            set { Cloud.Values.Set(key, value); }
        }
    }
}
