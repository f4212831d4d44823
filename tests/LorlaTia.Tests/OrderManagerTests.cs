/*
 * Tests OrderManager and the program entry point against a local StoreServer on a free port, with
 * the shared settings pointed at it. The settings are one static instance, so each test sets the
 * values it relies on. Start runs Program.Main through reflection and returns what it printed.
 */
using Gest.Modal;
using LDD.Properties;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace LorlaTia.Tests
{
    public class OrderManagerTests
    {
        const string api_key = "chave-api-loja", print_key = "chave-impressao-loja";
        readonly string endpoint;

        public OrderManagerTests()
        {
            // Binding to port 0 lets the system pick a free port. It is released again so the
            // store server can listen on it.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            // xUnit builds a new class instance for each test, so each test gets a fresh server
            // that reloads store.json and its three orders.
            new StoreServer.StoreServer(port);
            endpoint = "http://127.0.0.1:" + port + "/beta/pizzaria";
            Settings.Default["api_endpoint"] = endpoint;
            Settings.Default["api_key"] = api_key;
            Settings.Default["print_key"] = print_key;
        }

        static string Start(params string[] args)
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            typeof(OrderManager).Assembly.EntryPoint.Invoke(null, new object[] { args });
            Console.SetOut(console);
            return output.ToString();
        }

        [Fact]
        public void ParseDomain_reads_the_store_from_the_api_endpoint()
        {
            // Even with a trailing v1 segment, the store read from this URL is pizzaria.
            Settings.Default["api_endpoint"] = "https://api.lorlatia.com/beta/pizzaria/v1";
            Assert.Equal("pizzaria", OrderManager.ParseDomain());
        }

        [Theory]
        [InlineData("CENTRAL", "central")]
        [InlineData("WEBSITE", "balcao")]
        [InlineData("APP", "balcao")]
        public void RoutePrinter_sends_central_orders_to_the_central_printer(string source, string printer)
        {
            Settings.Default["default_printer"] = "balcao";
            Settings.Default["central_printer"] = "central";
            // Only the source CENTRAL picks central_printer. Every other source tested gets
            // default_printer.
            Order order = new Order { info = new Info { source = source } };
            Assert.Equal(printer, OrderManager.RoutePrinter(order));
        }

        [Fact]
        public void get_orders_reads_the_pending_orders_with_their_details()
        {
            var orders = OrderManager.get_orders();
            Product product = orders[0].products[0];
            Assert.Equal("PZ-101 PZ-102 PZ-103", string.Join(" ", orders.Select(o => o.reference.code)));
            Assert.Equal("Grande Queijo 25.00 CENTRAL", product.variation[0].value + " " + product.extras[0].value + " " + orders[0].amount.total + " " + orders[0].info.source);
        }

        [Fact]
        public void confirmOrderPrinted_takes_the_order_off_the_list_only_with_the_print_key()
        {
            // The wrong key is tried first, so the order is still there for the second call to
            // remove, leaving two of the three.
            Settings.Default["print_key"] = "errada";
            Assert.Equal("Chave inválida", OrderManager.confirmOrderPrinted("101").message);
            Settings.Default["print_key"] = print_key;
            Assert.Equal("Pedido PZ-101 impresso", OrderManager.confirmOrderPrinted("101").message);
            Assert.Equal(2, OrderManager.get_orders().Count);
        }

        [Fact]
        public void Mqtt_settings_are_fetched_saved_read_back_and_disabled()
        {
            Assert.Null(OrderManager.GetMqttSettingFromServer(api_key, "errada", endpoint));
            var server = OrderManager.GetMqttSettingFromServer(api_key, print_key, endpoint);
            Assert.Equal(1883, server.port);
            // MqttSettings has no equality of its own, so the fetched and the read-back settings
            // are compared as JSON.
            Assert.Equal(JsonConvert.SerializeObject(server), JsonConvert.SerializeObject(OrderManager.GetMqttSettings()));
            OrderManager.DisableMqtt();
            Assert.Null(OrderManager.GetMqttSettings());
        }

        [Fact]
        public void Start_sets_up_the_store_and_prints_each_order_on_its_printer()
        {
            // An empty endpoint shows that the refused setup saved nothing, and it makes the run
            // without arguments print the usage line.
            Settings.Default["api_endpoint"] = "";
            string refused = Start(endpoint, api_key, "errada", "Balcao", "Central");
            Assert.Contains("Credenciais inválidas", refused);
            Assert.Equal("", Settings.Default.api_endpoint);
            Assert.Contains("Uso:", Start());

            string output = Start(endpoint, api_key, print_key, "Balcao", "Central");
            // PZ-101 has source CENTRAL, so it goes to the fifth argument, Central.
            Assert.Contains("Pedido PZ-101 total 25.00 impressora Central logos 200x80 120x40", output);
            // Each order is confirmed as printed during the run, so none is left pending.
            Assert.Empty(OrderManager.get_orders());
        }
    }
}
