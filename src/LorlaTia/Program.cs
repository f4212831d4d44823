/*
 * Sets up the store from five command-line arguments, or reuses the saved setup, then lists each
 * pending order with its total, printer and image sizes and confirms it as printed. OrderManager
 * checks the credentials before anything is saved, so a refused setup leaves the settings
 * untouched.
 */
using Gest.Modal;
using LDD.Properties;
using System;

namespace LDD
{
    class Program
    {
        static void Main(string[] args)
        {
            if (args.Length == 5)
            {
                if (!OrderManager.checkCredentials(args[1], args[2], args[0]))
                {
                    Console.WriteLine("Credenciais inválidas");
                    return;
                }
                // Names follow the argument order, so args[0] becomes api_endpoint and args[4]
                // becomes central_printer.
                string[] names = { "api_endpoint", "api_key", "print_key", "default_printer", "central_printer" };
                for (int i = 0; i < names.Length; i++)
                    Settings.Default[names[i]] = args[i];
                Settings.Default.Save();
                // A null answer from the server switches MQTT off in the saved settings.
                if (OrderManager.GetMqttSettingFromServer(args[1], args[2], args[0]) == null)
                    OrderManager.DisableMqtt();
            }
            else if (Settings.Default.api_endpoint == "")
            {
                Console.WriteLine("Uso: LorlaTia.exe <api_endpoint> <api_key> <print_key> <default_printer> <central_printer>");
                return;
            }

            Console.WriteLine("Loja: " + OrderManager.ParseDomain());
            var mqtt = OrderManager.GetMqttSettings();
            Console.WriteLine(mqtt == null ? "MQTT desligado" : "MQTT: " + mqtt.broker + ":" + mqtt.port + " " + mqtt.topic);
            foreach (Order order in OrderManager.get_orders())
            {
                using (var logo = order.DownloadImage())
                using (var footer = order.ImageFooter())
                    Console.WriteLine("Pedido " + order.reference.code + " total " + order.amount.total + " impressora " + OrderManager.RoutePrinter(order)
                        + " logos " + logo.Width + "x" + logo.Height + " " + footer.Width + "x" + footer.Height);
                OrderManager.confirmOrderPrinted(order.reference.id.ToString());
            }
        }
    }
}
