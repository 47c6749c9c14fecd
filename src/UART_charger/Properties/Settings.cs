/*
 * Settings.Default is the one shared instance, wrapped by ApplicationSettingsBase.Synchronized so
 * that its members can be used from more than one thread. StandardPort is stored per user under
 * the key "StandardPort", and its getter casts whatever that key holds to a string.
 */
namespace USB_Charger.Properties
{
    /// <summary>
    /// The user's settings: the charger's port that is opened at start.
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string StandardPort
        {
            get
            {
                return ((string)(this["StandardPort"]));
            }
            set
            {
                this["StandardPort"] = value;
            }
        }
    }
}
