/*
 * Generic response envelope: a numeric Code, a Message text and a Data payload of the
 * caller-chosen type T.
 */
using CommonService.Utils.Common;

namespace PelveVio.Data
{
    /// <summary>
    /// 公共返回参数集
    /// </summary>    
    public class PublicDataRes<T>
    {
        /// <summary>
        /// 返回码
        /// </summary>
        public int Code { get; set; }

        public string Message { get; set; }

        public T Data { get; set; }
    }
}
