/*
 * Builds a query-style string from a sorted string dictionary; the single method keeps no state.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Text;

namespace PelveVio.Utils
{
    public class WebUtils
    {
        /// <summary>
        /// 把字典内容转换成字符串
        /// </summary>
        /// <param name="dicArray"></param>
        /// <returns></returns>
        public static string CreateLinkString(SortedDictionary<string, string> dicArray)
        {
            StringBuilder prestr = new StringBuilder();
            foreach (KeyValuePair<string, string> temp in dicArray)
            {
                prestr.Append(temp.Key + "=" + temp.Value + "&");
            }

            // Every pair adds a trailing &, so the last one is dropped: {b:2, a:1} becomes
            // "a=1&b=2&" and then "a=1&b=2", while an empty dictionary skips the removal and gives
            // an empty string.
            int nLen = prestr.Length;
            if (nLen > 0)
            {
                prestr.Remove(nLen - 1, 1);
            }
            return prestr.ToString();
        }
    }
}
