// Stands in for the POS middleware (the host) that loads the plug-in: it passes one till request
// to a PosProc operation and prints the answer, and does nothing more.
using System;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PelveVio.Proc;

namespace PosHost
{
    public class Program
    {
        public static int Main(string[] args)
        {
            MethodInfo operation = args.Length == 2 ? typeof(PosProc).GetMethod(args[0], BindingFlags.Public | BindingFlags.Static) : null;
            if (operation == null)
            {
                Console.Error.WriteLine("用法：PosHost 操作名 '请求JSON'，操作名为 PosProc 的公共方法");
                return 2;
            }
            object[] call = new object[] { JObject.Parse(args[1]), null, null };
            if ((bool)operation.Invoke(null, call))
            {
                Console.WriteLine(JsonConvert.SerializeObject(call[1], Formatting.Indented, new JsonSerializerSettings { DateFormatString = "yyyy-MM-dd HH:mm:ss" }));
                return 0;
            }
            Console.WriteLine(call[2]);
            return 1;
        }
    }
}
