/*
 * Gives saved user settings further names: both store endpoints read api_endpoint, and the two
 * keys read api_key and print_key.
 */
using LDD.Properties;

namespace LDD.Modal
{
    class Constants
    {
        public static string store_print_endpoint => Settings.Default.api_endpoint;
        public static string store_settings_confirmation_endpoint => Settings.Default.api_endpoint;
        public static string key => Settings.Default.api_key;
        public static string api_key_print_confirmation => Settings.Default.print_key;
    }
}
