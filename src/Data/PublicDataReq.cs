/*
 * Shared request base. The JsonProperty attributes make Newtonsoft.Json read and write
 * InterfaceId, Sktno, Jlbh, OrderNo and StoreId under lower camel-case names, while the three shop
 * id properties keep their own names.
 */
using CommonService.Utils.Common;
using Newtonsoft.Json;

namespace PelveVio.Data
{
    /// <summary>
    /// Request and response classes both derive from this; UseVoucher_V2_Req declares a new OrderNo
    /// field that hides the property below.
    /// </summary>
    public class PublicDataReq
    {
        /// <summary>
        /// 门店系统标准且唯一码MCPOS
        /// CrmShopID自动变OpenShopID； DevShopID自动变为restaurantid
        /// </summary>
        public long McShopID { get; set; }

        public string CrmShopID { get; set; }

        public string DevShopID { get; set; }      

        /// <summary>
        /// 接口编号
        /// </summary>
        [JsonProperty(PropertyName = "interfaceId")]
        public string InterfaceId { get; set; }

        /// <summary>
        /// 机器号代码
        /// </summary>        
        [JsonProperty(PropertyName = "sktno")]
        public string Sktno { get; set; }

        /// <summary>
        /// 交易流水号
        /// </summary>        
        [JsonProperty(PropertyName = "jlbh")]
        public string Jlbh { get; set; }

        /// <summary>
        /// 外部订单编码
        /// </summary>        
        [JsonProperty(PropertyName = "orderNo")]
        public string OrderNo { get; set; }

        /// <summary>
        /// 门店代号
        /// </summary>
        [JsonProperty(PropertyName = "storeId")]
        public string StoreId { get; set; }
    }
}
