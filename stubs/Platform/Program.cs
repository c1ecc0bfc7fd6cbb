// Stand-in for the membership and coupon platform server (see PlatformServer).
using System;
using System.IO;
using System.Threading;

namespace Platform
{
    public class Program
    {
        public static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:5080/";
            PlatformServer.Start(prefix, args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "data.json"));
            Console.WriteLine("平台替身已启动：" + prefix);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
