// Stand-in for the membership and coupon platform server: members, coupons and trades from a
// data file, kept in memory, answered over HttpListener on the paths that the plug-in posts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Platform
{
    public class PlatformServer
    {
        private const int Refused = 101;      // 签名或应用不符
        private const int NotFound = 102;     // 会员、券或交易不存在
        private const int NotAllowed = 103;   // 券不可用、交易重复

        private class Trade
        {
            public JObject Member;
            public int Earned;
            public int Returned;
        }

        private readonly HttpListener listener = new HttpListener();
        private readonly string basePath;
        private readonly JObject data;
        private readonly Dictionary<string, Trade> trades = new Dictionary<string, Trade>();

        private PlatformServer(string prefix, string dataFile)
        {
            basePath = new Uri(prefix).AbsolutePath;
            data = JsonConvert.DeserializeObject<JObject>(File.ReadAllText(dataFile),
                new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
            listener.Prefixes.Add(prefix);
        }

        /// <summary>
        /// 读数据文件，在 prefix（如 http://127.0.0.1:5080/）上开始应答
        /// </summary>
        public static PlatformServer Start(string prefix, string dataFile)
        {
            PlatformServer server = new PlatformServer(prefix, dataFile);
            server.listener.Start();
            Task.Run(server.Loop);
            return server;
        }

        public void Stop()
        {
            listener.Close();
        }

        private async Task Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                JObject answer;
                try
                {
                    lock (trades)
                    {
                        answer = Answer(ctx.Request, body);
                    }
                }
                catch (Exception ex)
                {
                    ctx.Response.StatusCode = 500;
                    answer = Fail(NotAllowed, ex.Message);
                }
                byte[] bytes = Encoding.UTF8.GetBytes(answer.ToString(Formatting.None));
                ctx.Response.ContentType = "application/json; charset=utf-8";
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }

        private static JObject Ok(object result)
        {
            return new JObject { ["Code"] = 1, ["Message"] = "成功", ["Data"] = JToken.FromObject(result) };
        }

        private static JObject Fail(int code, string message)
        {
            return new JObject { ["Code"] = code, ["Message"] = message, ["Data"] = null };
        }

        private JObject Answer(HttpListenerRequest request, string body)
        {
            string sign = Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(body + (string)data["AppSecret"])));
            if (request.Headers["AppID"] != (string)data["AppID"] || request.Headers["AppKey"] != (string)data["AppKey"] || request.Headers["Sign"] != sign)
            {
                return Fail(Refused, "应用或签名无效");
            }
            JObject req;
            try
            {
                req = JsonConvert.DeserializeObject<JObject>(body, new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
            }
            catch (JsonException)
            {
                req = null;
            }
            if (req == null)
            {
                return Fail(NotAllowed, "请求不是JSON对象");
            }
            string path = request.Url.AbsolutePath.Substring(basePath.Length).Trim('/').ToLowerInvariant();
            switch (path)
            {
                case "user/advancedinfo/v1/get/bymobile":
                    return MemberInfo(FindMember("Mobile", req));
                case "user/advancedinfo/v1/get/bymallcardno":
                    return MemberInfo(FindMember("MallCardNo", req));
                case "coupon/v1/get/byvcode":
                    JObject coupon = FindCoupon((string)req["VCode"]);
                    return coupon == null ? Fail(NotFound, "券码不存在") : Ok(coupon);
                case "coupon/v1/getcanuse/bymobile":
                    return CanUse(FindMember("Mobile", req));
                case "coupon/v1/getcanuse/bymallcardno":
                    return CanUse(FindMember("MallCardNo", req));
                case "coupon/code/v1/check/byvcode/standard":
                    return Check((string)req["VCode"]);
                case "coupon/code/v2/batchuse/byvcodes/standard":
                    return BatchUse(req);
                case "coupon/code/v2/canceluse":
                    return CancelUse(req);
                case "user/score/v2/consume/plus/bymobile":
                    return AddScore(FindMember("Mobile", req), req);
                case "user/score/v1/consume/plus/bymallcardno":
                    return AddScore(FindMember("MallCardNo", req), req);
                case "consume/v2/data/inform":
                    return Inform(req);
                case "return/v1/execute":
                    return Return(req);
                default:
                    return Fail(NotFound, "接口不存在：" + path);
            }
        }

        private JObject FindMember(string key, JObject req)
        {
            string value = (string)req[key];
            return data["Members"].Cast<JObject>().FirstOrDefault(m => !string.IsNullOrEmpty(value) && (string)m[key] == value);
        }

        private JObject FindCoupon(string vcode)
        {
            return data["Members"].SelectMany(m => m["Coupons"]).Cast<JObject>().FirstOrDefault(c => (string)c["VCode"] == vcode);
        }

        /// <summary>
        /// 券不可用的原因，可用时为 null
        /// </summary>
        private static string Unusable(JObject coupon)
        {
            if (coupon == null)
            {
                return "券码不存在";
            }
            if ((int)coupon["UseState"] != 0)
            {
                return "券已使用";
            }
            if (DateTime.Now < DateTime.Parse((string)coupon["EnableTime"], CultureInfo.InvariantCulture))
            {
                return "券未到使用时间";
            }
            if (DateTime.Now > DateTime.Parse((string)coupon["OverdueTime"], CultureInfo.InvariantCulture))
            {
                return "券已过期";
            }
            return null;
        }

        private static JObject MemberInfo(JObject member)
        {
            if (member == null)
            {
                return Fail(NotFound, "会员不存在");
            }
            JObject info = (JObject)member.DeepClone();
            info.Remove("Coupons");
            return Ok(info);
        }

        private static JObject CanUse(JObject member)
        {
            if (member == null)
            {
                return Fail(NotFound, "会员不存在");
            }
            JObject[] coupons = member["Coupons"].Cast<JObject>().Where(c => Unusable(c) == null).ToArray();
            return Ok(new { CouponInfoList = coupons, Count = coupons.Length });
        }

        private JObject Check(string vcode)
        {
            JObject coupon = FindCoupon(vcode);
            string why = Unusable(coupon);
            return why == null ? Ok(coupon) : Fail(coupon == null ? NotFound : NotAllowed, why);
        }

        private JObject BatchUse(JObject req)
        {
            List<JObject> coupons = new List<JObject>();
            foreach (JToken use in req["UseInfoList"] ?? new JArray())
            {
                JObject coupon = FindCoupon((string)use["VCode"]);
                string why = Unusable(coupon);
                if (why != null)
                {
                    return Fail(coupon == null ? NotFound : NotAllowed, "券" + (string)use["VCode"] + why + "，未核销");
                }
                coupons.Add(coupon);
            }
            string now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            foreach (JObject coupon in coupons)
            {
                coupon["UseState"] = 2;
            }
            return Ok(new
            {
                Verification = req["Verification"],
                POSID = req["POSID"],
                TradeSerialNo = req["TradeSerialNo"],
                ThirdOperator = req["ThirdOperator"],
                UseInfoList = coupons.Select(c => new { CouponRuleNo = c["CouponRuleNo"], VCode = c["VCode"], OperatorTime = now, Code = "0", CodeMsg = "核销成功" })
            });
        }

        private JObject CancelUse(JObject req)
        {
            JArray results = new JArray();
            foreach (JToken entry in req["CouponInfoList"] ?? new JArray())
            {
                JObject coupon = FindCoupon((string)entry["VCode"]);
                bool used = coupon != null && (int)coupon["UseState"] == 2;
                if (used)
                {
                    coupon["UseState"] = 0;
                }
                results.Add(new JObject
                {
                    ["VCode"] = entry["VCode"],
                    ["TraceID"] = entry["TraceID"],
                    ["IsSuccess"] = used,
                    ["Code"] = used ? 0 : coupon == null ? NotFound : NotAllowed,
                    ["Msg"] = used ? "撤销成功" : coupon == null ? "券码不存在" : "券未核销"
                });
            }
            return Ok(new { CouponInfoList = results });
        }

        private JObject AddScore(JObject member, JObject req)
        {
            if (member == null)
            {
                return Fail(NotFound, "会员不存在");
            }
            string transId = (string)req["TransID"] ?? "";
            if (trades.ContainsKey(transId))
            {
                return Fail(NotAllowed, "交易" + transId + "已存在");
            }
            int points = (int)Math.Floor((double)req["PayAmount"]);
            int total = int.Parse((string)member["Score"]) + points;
            member["Score"] = total.ToString();
            trades[transId] = new Trade { Member = member, Earned = points };
            return Ok(new { Score = points.ToString(), CurScore = total.ToString(), OperateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") });
        }

        private JObject Inform(JObject req)
        {
            string transId = (string)req["TransID"] ?? "";
            if (trades.ContainsKey(transId))
            {
                return Fail(NotAllowed, "交易" + transId + "已存在");
            }
            trades[transId] = new Trade();
            return Ok(new { TransID = transId });
        }

        private JObject Return(JObject req)
        {
            Trade trade;
            if (!trades.TryGetValue((string)req["ReturnTradeID"] ?? "", out trade))
            {
                return Fail(NotFound, "原交易不存在");
            }
            int points = Math.Min((int)Math.Floor((double)req["ReturnAmount"]), trade.Earned - trade.Returned);
            trade.Returned += points;
            if (trade.Member != null)
            {
                trade.Member["Score"] = (int.Parse((string)trade.Member["Score"]) - points).ToString();
            }
            return Ok(new { ReturnScore = points });
        }
    }
}
