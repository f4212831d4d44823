/*
 * Data classes that mirror the JSON order payload, which OrderManager deserializes into these
 * types. An Order brings together the store, reference, customer, product lines, amounts and order
 * info, and most numbers and dates are kept as the strings received. Order also downloads the
 * store's two logo images from the URLs in Store.logo_system and returns each one as a separate
 * in-memory Bitmap.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;

namespace Gest.Modal
{
    public class Store
    {
        /// <summary>
        /// Holds the two logo URLs that Order.DownloadImage and Order.ImageFooter read; both
        /// methods need this and the store to be non-null.
        /// </summary>
        public LogoSystem logo_system { get; set; }
    }
    public class Customer
    {
    }
    public class LogoSystem
    {
        public string lorlatia { get; set; }
        public string dark { get; set; }
    }
    public class Ping
    {
        public string response { get; set; }
    }
    public class Reference
    {
        public int id { get; set; }
        public string code { get; set; }
    }
    public class Address
    {
        public string street { get; set; }
        public string details { get; set; }
        public string zip { get; set; }
        /// <summary>
        /// Nullable, so a JSON null for a coordinate deserializes to null rather than failing on a
        /// plain double.
        /// </summary>
        public double? lat { get; set; }
        public double? lng { get; set; }
        public string instructions { get; set; }
        public string city { get; set; }
    }



    public class Variation
    {
        public string name { get; set; }
        public string value { get; set; }
    }

    public class Extra
    {
        public string value { get; set; }
        /// <summary>
        /// Price is kept as the received string, and nothing here parses it.
        /// </summary>
        public string price { get; set; }
    }

    public class Product
    {
        public string name { get; set; }
        public string unit { get; set; }
        public string qty { get; set; }
        public string subtotal { get; set; }

        public string obs { get; set; }
        public List<Variation> variation { get; set; }

        public List<Extra> extras { get; set; }
    }

    public class Amount
    {
        /// <summary>
        /// All amounts stay as strings, so any arithmetic needs parsing first.
        /// </summary>
        public string value { get; set; }
        public string tax { get; set; }
        public string delivery { get; set; }
        public string total { get; set; }
    }

    public class Info
    {
        public string created_at { get; set; }
        public string delivery_to { get; set; }
        public string payment_method { get; set; }
        public string payment_status { get; set; }
        /// <summary>
        /// Typed as object, so this field accepts a string, null or a nested JSON value.
        /// </summary>
        public object obs { get; set; }

        public string type { get; set; }
        public string status { get; set; }

        /// <summary>
        /// OrderManager.RoutePrinter checks this value for the substrings "CENTRAL" and "WEBSITE"
        /// to choose a printer.
        /// </summary>
        public string source { get; set; }

    }

    public class OrderPrintStatus
    {
        public string message { get; set; }
    }

    public class Order
    {
        public Store store { get; set; }

        public Reference reference { get; set; }

        public Customer customer { get; set; }

        public List<Product> products { get; set; }

        public Amount amount { get; set; }
        public Info info { get; set; }


        /// <summary>
        /// Fetches the image at logo_system.dark over HTTP. No exception is caught here, so a
        /// network or image-format error reaches the caller.
        /// </summary>
        public Image DownloadImage()
        {

            using (WebClient client = new WebClient())
            {
                using (Stream stream = client.OpenRead(store.logo_system.dark))
                {
                    // Copying into a new Bitmap matters because an Image from FromStream needs its
                    // stream kept open; the copy lets the stream and the source image be disposed
                    // on return.
                    using (Image image = Image.FromStream(stream)) return new Bitmap(image);
                }
            }
        }
        /// <summary>
        /// Works like DownloadImage but uses the logo_system.lorlatia URL.
        /// </summary>
        public Image ImageFooter()
        {

            using (WebClient client = new WebClient())
            {
                using (Stream stream = client.OpenRead(store.logo_system.lorlatia))
                {
                    using (Image image = Image.FromStream(stream)) return new Bitmap(image);
                }
            }
        }
    }
}
