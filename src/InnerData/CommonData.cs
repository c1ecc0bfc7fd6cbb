/*
 * Holds the shared data for inner trade calls: trade-type codes, a mapping from the channel enum
 * to a channel code string, and two plain JSON-bound classes for the request and the response of
 * those calls. Each property of P_Innner_Request and R_Innner_Resp wraps a private string field
 * and carries an explicit Newtonsoft.Json name equal to that field's name, so the wire names stay
 * fixed even if a C# property is renamed. Every value, amounts included, is held as a string, so
 * parsing and formatting belong to the callers. The response class starts both coupon amounts at
 * "0", and all its other fields start null.
 */
namespace PelveVio.InnerData
{
    /// <summary>
    /// Static lookup holder with no instance state, so its constants and GetChannelType are used
    /// without creating an object.
    /// </summary>
    public class CommonData
    {
        /// <summary>
        /// 交易类型
        /// </summary>
        public const string TRADETYPE_SALE = "SALE";            //消费交易
        public const string TRADETYPE_QUERY = "SALEQUERY";      //消费查询
        public const string TRADETYPE_CANCEL = "CANCEL";        //消费撤销
        public const string TRADETYPE_REFUND = "REFUND";        //退款交易
        public const string TRADETYPE_REFUNDQUERY = "REFUNDQUERY";   //退款查询

        /// <summary>
        /// 获取渠道编号
        /// </summary>
        /// <returns>渠道编号，不明返回空字符串""</returns>
        public static string GetChannelType(ChannelType channelType)
        {
            // Maps each of the four named channel members to a fixed upper-case code, for example
            // CT_WX gives "WECHAT"; a caller that must detect an unknown channel has to test for
            // the empty string, not for null.
            switch (channelType)
            {
                case ChannelType.CT_BANK:               //银联
                    return "BANK";
                case ChannelType.CT_WX:                 //微信
                    return "WECHAT";
                case ChannelType.CT_ZFB:                //支付宝
                    return "ALIPAY";
                case ChannelType.CT_OTHERS:             //其他
                    return "OTHER";
                // Any other value, including a number cast into the enum that matches no member,
                // lands here and yields an empty string instead of throwing.
                default:
                    return "";
            }
        }
    }

    /// <summary>
    /// 毛库请求
    /// </summary>
    public class P_Innner_Request
    {
        /// <summary>
        /// Shared request passed into each inner trade call; every field is a string, so amounts
        /// such as totalFee arrive unparsed and their format is set by whoever fills them in.
        /// </summary>
        private string interfaceId;             //接口编号
        private string tradeType;               //交易类型
        private string sktno;                   //收款通终端号
        private string jlbh;                    //门店编号
        private string orderNo;
        private string operator1;               //操作员编码
        private string outTradeNo;              //外部交易流水号
        private string transactionId;           //钱台交易流水号
        /// <summary>
        /// The two _Old fields sit beside the current outTradeNo and transactionId, so one request
        /// can carry both the identifiers of the new operation and those of the earlier transaction
        /// it refers to.
        /// </summary>
        private string outTradeNo_Old;          //原外部交易流水号
        private string transactionId_Old;       //原钱台交易流水号
        private string channelTradeNo;
        private string totalFee;                //支付金额
        private string buyerCode;               //条码
        private string attach;
        private string storeId;
        private string refundNo;                //外部流水号
        private string skfs;                    //支付渠道
        private string skfsType;                //0保留1自助支付或者cin20+经典版2自助支付或者商场支付

        /// <summary>
        /// The JSON names match the field names exactly, including case; Newtonsoft also accepts
        /// other casings when reading, but always writes these exact names.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "interfaceId")]
        public string InterfaceId
        {
            get { return interfaceId; }
            set { interfaceId = value; }
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "tradeType")]
        public string TradeType
        {
            get { return tradeType; }
            set { tradeType = value; }
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "sktno")]
        public string Sktno
        {
            get { return sktno; }
            set { sktno = value; }
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "jlbh")]
        public string Jlbh
        {
            get { return jlbh; }
            set { jlbh = value; }
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "operator1")]
        public string Operator1
        {
            get { return operator1; }
            set { operator1 = value; }
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "outTradeNo")]
        public string OutTradeNo
        {
            get { return outTradeNo; }
            set { outTradeNo = value; }
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "transactionId")]
        public string TransactionId
        {
            get { return transactionId; }
            set { transactionId = value; }
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "refundNo")]
        public string RefundNo
        {
            get { return refundNo; }
            set { refundNo = value; }
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "outTradeNo_Old")]
        public string OutTradeNo_Old
        {
            get { return outTradeNo_Old; }
            set { outTradeNo_Old = value; }
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "transactionId_Old")]
        public string TransactionId_Old
        {
            get { return transactionId_Old; }
            set { transactionId_Old = value; }
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "channelTradeNo")]
        public string ChannelTradeNo
        {
            get { return channelTradeNo; }
            set { channelTradeNo = value; }
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "totalFee")]
        public string TotalFee
        {
            get { return totalFee; }
            set { totalFee = value; }
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "buyerCode")]
        public string BuyerCode
        {
            get { return buyerCode; }
            set { buyerCode = value; }
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "attach")]
        public string Attach
        {
            get { return attach; }
            set { attach = value; }
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "storeId")]
        public string StoreId
        {
            get { return storeId; }
            set { storeId = value; }
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "skfs")]
        public string Skfs
        {
            get { return skfs; }
            set { skfs = value; }
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "skfsType")]
        public string SkfsType
        {
            get { return skfsType; }
            set { skfsType = value; }
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "orderNo")]
        public string OrderNo
        {
            get { return orderNo; }
            set { orderNo = value; }
        }
    }

    /// <summary>
    /// 毛库响应
    /// </summary>
    public class R_Innner_Resp
    {
        /// <summary>
        /// Both coupon amounts start as "0", so a response built in code, or read from JSON that
        /// omits them, still carries a numeric-looking value; Newtonsoft calls this constructor
        /// first and then overwrites only the properties present in the JSON, so an explicit null
        /// there still replaces the default.
        /// </summary>
        public R_Innner_Resp()
        {
            CouponFee = "0";
            CouponFee_Shop = "0";
        }

        /// <summary>
        /// returnCode, returnMsg and status arrive as plain strings; nothing in this class
        /// interprets them, so deciding success from them is left to whoever reads this object.
        /// </summary>
        private string returnCode;
        private string returnMsg;
        private string status;
        private string outTradeNo;
        private string transactionId;
        private string outTradeNo_Old;
        private string transactionId_Old;
        private string orderTime;
        private string payTime;
        private string merchantId;
        private string merchantName;
        private string terminalCode;

        /// <summary>
        /// The amount fields are strings like the request's totalFee; couponFee and couponFee_Shop
        /// are the only ones with a non-null default.
        /// </summary>
        private string actTotalFee;
        private string couponFee;
        private string couponFee_Shop;
        private string channelTradeNo;
        private string channelType;
        private string channelTypeName;
        private string thirdPartyDiscountInstruction;
        private string retrievalRefNum;

        [Newtonsoft.Json.JsonProperty(PropertyName = "returnCode")]
        public string ReturnCode
        {
            get { return returnCode; }
            set { returnCode = value; }
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "returnMsg")]
        public string ReturnMsg
        {
            get { return returnMsg; }
            set { returnMsg = value; }
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "status")]
        public string Status
        {
            get { return status; }
            set { status = value; }
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "outTradeNo")]
        public string OutTradeNo
        {
            get { return outTradeNo; }
            set { outTradeNo = value; }
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "transactionId")]
        public string TransactionId
        {
            get { return transactionId; }
            set { transactionId = value; }
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "outTradeNo_Old")]
        public string OutTradeNo_Old
        {
            get { return outTradeNo_Old; }
            set { outTradeNo_Old = value; }
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "transactionId_Old")]
        public string TransactionId_Old
        {
            get { return transactionId_Old; }
            set { transactionId_Old = value; }
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "orderTime")]
        public string OrderTime
        {
            get { return orderTime; }
            set { orderTime = value; }
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "payTime")]
        public string PayTime
        {
            get { return payTime; }
            set { payTime = value; }
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "merchantId")]
        public string MerchantId
        {
            get { return merchantId; }
            set { merchantId = value; }
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "merchantName")]
        public string MerchantName
        {
            get { return merchantName; }
            set { merchantName = value; }
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "terminalCode")]
        public string TerminalCode
        {
            get { return terminalCode; }
            set { terminalCode = value; }
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "actTotalFee")]
        public string ActTotalFee
        {
            get { return actTotalFee; }
            set { actTotalFee = value; }
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "couponFee")]
        public string CouponFee
        {
            get { return couponFee; }
            set { couponFee = value; }
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "couponFee_Shop")]
        public string CouponFee_Shop
        {
            get { return couponFee_Shop; }
            set { couponFee_Shop = value; }
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "channelTradeNo")]
        public string ChannelTradeNo
        {
            get { return channelTradeNo; }
            set { channelTradeNo = value; }
        }

        /// <summary>
        /// Inside R_Innner_Resp the simple name ChannelType resolves to this string property, which
        /// hides the ChannelType enum used by CommonData.GetChannelType, so code added to this
        /// class must qualify the enum type to reach it.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "channelType")]
        public string ChannelType
        {
            get { return channelType; }
            set { channelType = value; }
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "channelTypeName")]
        public string ChannelTypeName
        {
            get { return channelTypeName; }
            set { channelTypeName = value; }
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "thirdPartyDiscountInstruction")]
        public string ThirdPartyDiscountInstruction
        {
            get { return thirdPartyDiscountInstruction; }
            set { thirdPartyDiscountInstruction = value; }
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "retrievalRefNum")]
        public string RetrievalRefNum
        {
            get { return retrievalRefNum; }
            set { retrievalRefNum = value; }
        }
    }
}
