/*
 * Plain holder for an MQTT broker's login, host, port and topic, with no validation or equality of
 * its own.
 */
namespace LDD.Modal
{
    public class MqttSettings
    {
        public string username { get; set; }
        public string password { get; set; }
        public string broker { get; set; }
        public int port { get; set; }
        public string topic { get; set; }
    }
}
