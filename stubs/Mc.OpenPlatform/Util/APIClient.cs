// Stand-in for the platform's client library (Mc.OpenPlatform): one client that posts a signed
// JSON body over HTTP.
using System;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;

namespace Mc.OpenPlatform.Util
{
    public class APIClient
    {
        private static readonly HttpClient http = new HttpClient();
        private static APIClient instance;

        private readonly string appId;
        private readonly string appKey;
        private readonly string appSecret;
        private readonly string url;

        private APIClient(string appId, string appKey, string appSecret, string url)
        {
            this.appId = appId;
            this.appKey = appKey;
            this.appSecret = appSecret;
            this.url = url;
        }

        public static void Init(string appId, string appKey, string appSecret, string url)
        {
            instance = new APIClient(appId, appKey, appSecret, url);
        }

        public static APIClient GetInstance
        {
            get { return instance; }
        }

        /// <summary>
        /// MD5(body + appSecret)，小写十六进制
        /// </summary>
        private static string Sign(string body, string secret)
        {
            return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(body + secret)));
        }

        /// <summary>
        /// POST json 到 url + path，返回应答正文；连接失败或 HTTP 错误状态时抛异常
        /// </summary>
        public string Post(string path, string json)
        {
            using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url + path))
            {
                request.Content = new StringContent(json, Encoding.UTF8, "application/json");
                request.Headers.Add("AppID", appId);
                request.Headers.Add("AppKey", appKey);
                request.Headers.Add("Sign", Sign(json, appSecret));
                using (HttpResponseMessage response = http.Send(request))
                {
                    response.EnsureSuccessStatusCode();
                    return response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                }
            }
        }
    }
}
