using Gest.Modal;
using LDD.Properties;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LorlaTia.Tests
{
    public class OrderManagerTests
    {
        [Fact]
        public void ParseDomain_reads_the_store_from_the_api_endpoint()
        {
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
            Order order = new Order { info = new Info { source = source } };
            Assert.Equal(printer, OrderManager.RoutePrinter(order));
        }
    }
}
