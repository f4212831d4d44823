// Stand-in for the store's print API, which can't be had here: it answers from store.json on 127.0.0.1.
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace StoreServer
{
    public class StoreServer
    {
        static readonly string folder = AppDomain.CurrentDomain.BaseDirectory;
        readonly JObject store;

        public StoreServer(int port)
        {
            string address = "http://127.0.0.1:" + port + "/";
            store = JObject.Parse(File.ReadAllText(Path.Combine(folder, "store.json")).Replace("{server}", address));
            var listener = new HttpListener();
            listener.Prefixes.Add(address);
            listener.Start();
            new Thread(() => { while (true) Answer(listener.GetContext()); }) { IsBackground = true }.Start();
        }

        static void Main(string[] args)
        {
            new StoreServer(int.Parse(args[0]));
            Thread.Sleep(Timeout.Infinite);
        }

        void Answer(HttpListenerContext context)
        {
            var query = context.Request.QueryString;
            string[] path = context.Request.Url.AbsolutePath.Split('/');
            string last = path.Last(), before = path[path.Length - 2], file = Path.Combine(folder, last);
            string api_key = (string)store["api_key"], print_key = (string)store["print_key"], message = "Chave inválida";
            bool keys = query["api_key"] == api_key && query["print_key"] == print_key;
            JToken answer = null;
            if (before == "logo" && File.Exists(file))
            {
                context.Response.Close(File.ReadAllBytes(file), false);
                return;
            }
            if (last == "ping")
                answer = new JObject { ["response"] = keys ? "available" : "unavailable" };
            else if (last == "mqtt" && keys)
                answer = store["mqtt"];
            else if (last == "list" && query["key"] == api_key)
                answer = store["orders"];
            else if (before == "print" && query["key"] == print_key)
            {
                JToken order = store["orders"].FirstOrDefault(o => (string)o["reference"]["id"] == last);
                order?.Remove();
                message = order == null ? "Pedido " + last + " desconhecido" : "Pedido " + order["reference"]["code"] + " impresso";
            }
            else
                context.Response.StatusCode = 401;
            context.Response.Close(Encoding.UTF8.GetBytes((answer ?? new JObject { ["message"] = message }).ToString()), false);
        }
    }
}
