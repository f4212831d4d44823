/*
 * Per-user application settings holding the store endpoint, keys, printer names and MQTT
 * connection, read through typed properties on one shared instance.
 */
using System.Configuration;

namespace LDD.Properties
{
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// One instance for the process. The properties are read-only, so callers write through the
        /// string indexer, and Save persists the values per user.
        /// </summary>
        public static Settings Default { get; } = new Settings();

        [UserScopedSetting, DefaultSettingValue("")] public string api_endpoint => (string)this["api_endpoint"];
        [UserScopedSetting, DefaultSettingValue("")] public string api_key => (string)this["api_key"];
        [UserScopedSetting, DefaultSettingValue("")] public string print_key => (string)this["print_key"];
        [UserScopedSetting, DefaultSettingValue("")] public string default_printer => (string)this["default_printer"];
        [UserScopedSetting, DefaultSettingValue("")] public string central_printer => (string)this["central_printer"];
        /// <summary>
        /// Defaults are strings converted to the property type: has_mqtt starts as False, mqtt_port
        /// as 0, and the text settings as empty.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")] public bool has_mqtt => (bool)this["has_mqtt"];
        [UserScopedSetting, DefaultSettingValue("")] public string mqtt_username => (string)this["mqtt_username"];
        [UserScopedSetting, DefaultSettingValue("")] public string mqtt_password => (string)this["mqtt_password"];
        [UserScopedSetting, DefaultSettingValue("")] public string mqtt_broker => (string)this["mqtt_broker"];
        [UserScopedSetting, DefaultSettingValue("")] public string mqtt_topic => (string)this["mqtt_topic"];
        [UserScopedSetting, DefaultSettingValue("0")] public int mqtt_port => (int)this["mqtt_port"];
    }
}
