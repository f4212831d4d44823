/*
 * Static helpers that connect the store print REST service with the application's saved settings.
 * Orders are fetched as a list, confirmed one by one after printing, and sent to a printer name
 * chosen from the order's source. Credentials are checked with a ping, and MQTT connection details
 * fetched from the server are written into Settings.Default together with a has_mqtt flag.
 * GetMqttSettings reads those values back only while the flag is true, and DisableMqtt clears it,
 * so a successful server fetch has to happen first.
 */
using LDD.Modal;
using LDD.Properties;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
namespace Gest.Modal
{
    class OrderManager
    {


        public static List<Order> get_orders()
        {
            var client = new RestClient(Constants.store_print_endpoint);
            var request = new RestRequest("/list?key=" + Constants.key, Method.Get);
            // The response body is parsed directly without reading the HTTP status, so the caller
            // gets whatever the body deserializes to.
            return JsonConvert.DeserializeObject<List<Order>>(client.Execute(request).Content);

        }

        public static OrderPrintStatus confirmOrderPrinted(string order_id)
        {
            var client = new RestClient(Constants.store_print_endpoint);
            var request = new RestRequest("/print/" + order_id + "?&key=" + Constants.api_key_print_confirmation, Method.Get);
            // The reply's message is logged and the whole object is returned to the caller.
            var confirmation_response = JsonConvert.DeserializeObject<OrderPrintStatus>(client.Execute(request).Content);
            Console.WriteLine(confirmation_response.message);
            return confirmation_response;
        }

        /// <summary>
        /// Checks candidate keys against the given endpoint before they are saved anywhere. The
        /// keys are passed in rather than read from Constants.
        /// </summary>
        public static bool checkCredentials(string api_key, string print_key, string endpoint)
        {
            Console.WriteLine(Constants.store_settings_confirmation_endpoint + "/ping");
            var client = new RestClient(endpoint);
            var request = new RestRequest("/ping?api_key=" + api_key + "&print_key=" + print_key, Method.Get);
            var confirmation_response = JsonConvert.DeserializeObject<Ping>(client.Execute(request).Content);
            Console.WriteLine(confirmation_response.response);
            // Uses a case-sensitive exact match, so "available" gives true while "Available" or
            // any other text gives false.
            return confirmation_response.response == "available";

        }

        /// <summary>
        /// Chooses the printer from the order's source. The "CENTRAL" test runs first, so a source
        /// with both words goes to central_printer, and every other source, "WEBSITE" included,
        /// goes to default_printer. Contains is case-sensitive, and info.source must not be null.
        /// </summary>
        public static string RoutePrinter(Order currentOrder)
        {
            if (currentOrder.info.source.Contains("CENTRAL"))
            {
                return Settings.Default["central_printer"].ToString();

            }

            if (currentOrder.info.source.Contains("WEBSITE"))
            {
                return Settings.Default["default_printer"].ToString();

            }
            return Settings.Default["default_printer"].ToString();

        }

        public static  MqttSettings GetMqttSettingFromServer(string api_key, string print_key, string endpoint)
        {
            var client = new RestClient(Constants.store_print_endpoint);
            var request = new RestRequest("/mqtt?api_key=" + api_key + "&print_key=" + print_key, Method.Get);
            // Any error in the request, in parsing, or from a null field's ToString ends up here,
            // is logged, and makes the method return null, which callers read as no MQTT.
            try
            {
                var setting = JsonConvert.DeserializeObject<MqttSettings>(client.Execute(request).Content);
                Console.WriteLine(setting.username);
                Console.WriteLine(setting.port);
                Console.WriteLine(setting.broker);
                Console.WriteLine(setting.topic);

                // These assignments only change the in-memory settings until Save writes them all.
                Settings.Default["has_mqtt"] = true;
                Settings.Default["mqtt_username"] = setting.username.ToString();
                Settings.Default["mqtt_password"] = setting.password.ToString();
                Settings.Default["mqtt_port"] = setting.port;
                Settings.Default["mqtt_broker"] = setting.broker.ToString();
                Settings.Default["mqtt_topic"] = setting.topic.ToString();
                Settings.Default.Save();

                return setting;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Erro ao obter dados do MQTT " + ex.Message);
            }

            return null;
        
        }

        public static string ParseDomain()
        {
            string toParse = Settings.Default["api_endpoint"].ToString();
            string[] tokens = toParse.Split(new string[] { "beta/" }, StringSplitOptions.None);
            string[] tokensDomain = tokens[1].Split(new char[] { '/' });
            return tokensDomain[0];
        }

        /// <summary>
        /// Builds a new MqttSettings from the saved values on each call, and returns null whenever
        /// has_mqtt is false.
        /// </summary>
        public static MqttSettings GetMqttSettings() {

            if (Settings.Default.has_mqtt)
            {
                MqttSettings settings = new MqttSettings();
                settings.username = Settings.Default.mqtt_username;
                settings.password = Settings.Default.mqtt_password;
                settings.broker = Settings.Default.mqtt_broker;
                settings.port = Settings.Default.mqtt_port;
                settings.topic = Settings.Default.mqtt_topic;
                return settings;
            }
            return null;
        }

        /// <summary>
        /// Only clears the flag and leaves the saved broker values in place. GetMqttSettings
        /// returns null from then on.
        /// </summary>
        public static void DisableMqtt() {
            Settings.Default["has_mqtt"] = false;
            Settings.Default.Save();
        }
    
    }
}
