// Stand-in for the POS middleware's shared library (CommonService): JSON, log and audit helpers,
// with only the members that the plug-in uses.
using System;
using System.Globalization;
using System.IO;
using CommonService.Utils.Db;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CommonService.Utils.Common
{
    public class JsonHelper
    {
        private const string DateFormat = "yyyy-MM-dd HH:mm:ss";

        public static string ToJson(object obj)
        {
            return JsonConvert.SerializeObject(obj, new JsonSerializerSettings { DateFormatString = DateFormat });
        }

        /// <summary>
        /// 序列化，去掉顶层的 removeParams（按 JSON 名称精确比较），ignoreNull 为 true 时不输出空值
        /// </summary>
        public static string ToJson(object obj, bool ignoreNull, string[] removeParams, Formatting formatting)
        {
            JsonSerializerSettings settings = new JsonSerializerSettings
            {
                DateFormatString = DateFormat,
                NullValueHandling = ignoreNull ? NullValueHandling.Ignore : NullValueHandling.Include
            };
            JObject jo = JsonConvert.DeserializeObject<JObject>(JsonConvert.SerializeObject(obj, settings),
                new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
            foreach (string name in removeParams ?? new string[0])
            {
                jo.Remove(name);
            }
            return jo.ToString(formatting);
        }

        /// <summary>
        /// 反序列化，文本为空或无法解析时返回 null（值类型为默认值），不抛异常
        /// </summary>
        public static T FromJson<T>(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return default(T);
            }
            try
            {
                return JsonConvert.DeserializeObject<T>(text);
            }
            catch (Exception)
            {
                return default(T);
            }
        }
    }

    public class LogHelper
    {
        private static readonly object locker = new object();

        public static void Info(string text)
        {
            lock (locker)
            {
                File.AppendAllText("pos.log", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + text + Environment.NewLine);
            }
        }

        public static void InfoInterface(string title, string text)
        {
            Info("[" + title + "]" + text);
        }
    }

    public class CommonUtils
    {
        /// <summary>
        /// 记录接口交互（status：-1 发送，1 返回；uuid 配对同一次调用）
        /// </summary>
        public static void SaveIntetfaceInfo(string storeId, string orderNo, string interfaceId, string name, string request, string response, string val1, string val2, int status, string uuid)
        {
            string sql = "insert into POS_INTERFACE_INFO(STOREID,ORDERNO,INTERFACEID,NAME,REQUEST,RESPONSE,VAL1,VAL2,STATUS,UUID,CREATETIME)"
                + " values (:STOREID,:ORDERNO,:INTERFACEID,:NAME,:REQUEST,:RESPONSE,:VAL1,:VAL2,:STATUS,:UUID,:CREATETIME)";
            DbHelper.InsertOrUpdateSqlWithTran(sql, new
            {
                STOREID = storeId,
                ORDERNO = orderNo,
                INTERFACEID = interfaceId,
                NAME = name,
                REQUEST = request,
                RESPONSE = response,
                VAL1 = val1,
                VAL2 = val2,
                STATUS = status,
                UUID = uuid,
                CREATETIME = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
            });
        }

        /// <summary>
        /// 分转元，两位小数
        /// </summary>
        public static string MoneyToString(int fen)
        {
            return (fen / 100m).ToString("0.00", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 中间件版本不低于 v 时为 true
        /// </summary>
        public static bool CheckVersionBig(string v)
        {
            return typeof(CommonUtils).Assembly.GetName().Version >= new Version(v);
        }
    }
}
