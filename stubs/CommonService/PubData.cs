// Stand-in for the POS middleware's shared library (CommonService): its message and payment
// classes, with only the members that the plug-in uses.
using System;

namespace CommonService.PubData
{
    /// <summary>
    /// 返回信息：代码和说明
    /// </summary>
    public class MsgInfo
    {
        public string Code { get; set; }

        public string Message { get; set; }

        public override string ToString()
        {
            return "[" + Code + "]" + Message;
        }
    }

    public class ErrorMsg
    {
        /// <summary>
        /// 请求参数错误
        /// </summary>
        public static MsgInfo E2001(string msg)
        {
            return new MsgInfo { Code = "2001", Message = msg };
        }

        public static MsgInfo E2001(string source, string msg)
        {
            return new MsgInfo { Code = "2001", Message = source + ":" + msg };
        }

        /// <summary>
        /// 接口或平台调用失败
        /// </summary>
        public static MsgInfo E2002(string msg)
        {
            return new MsgInfo { Code = "2002", Message = msg };
        }

        /// <summary>
        /// 处理异常
        /// </summary>
        public static MsgInfo E1002(string source, string msg, Exception ex)
        {
            return new MsgInfo { Code = "1002", Message = source + ":" + msg + ex.Message };
        }
    }

    public enum SkfsType
    {
        ALVEBEX,
    }

    /// <summary>
    /// O2O支付请求（金额单位：分）
    /// </summary>
    public class P_PosO2OPay
    {
        public string Orderno { get; set; }
        public string PayCode { get; set; }
        public string PosId { get; set; }
        public string PayType { get; set; }
        public string ReceiptNo { get; set; }
        public string AppType { get; set; }
        public string BuyerCode { get; set; }
        public string Guid { get; set; }
    }

    /// <summary>
    /// O2O支付结果（金额单位：分）
    /// </summary>
    public class R_PosO2OPay
    {
        public int actTotalFee { get; set; }
        public string transactionId { get; set; }
        public string outTradeNo { get; set; }
        public int couponFee { get; set; }
        public int couponFee_Shop { get; set; }
        public string outRefundNo { get; set; }
        public string param1 { get; set; }
    }

    /// <summary>
    /// 原单支付明细（ORDER_PAYMENT_DETAIL 的一行）
    /// </summary>
    public class OrderPayitem
    {
        public string sktno { get; set; }
        public string jlbh { get; set; }
        public string orderNo { get; set; }
        public string status { get; set; }
        public string type { get; set; }
        public string jytype { get; set; }
        public string orderStatus { get; set; }
        public string pay_code { get; set; }
        public string pay_guid { get; set; }
        public string pay_amount { get; set; }
        public string pay_yhje { get; set; }
        public string pay_yhje_shop { get; set; }
        public string pay_cardNo { get; set; }
        public string pay_ckh { get; set; }
        public string pay_lsh { get; set; }
        public string pay_pzh { get; set; }
        public string pay_time { get; set; }
        public string transactionId { get; set; }
        public string outTradeNo { get; set; }
        public string param1 { get; set; }
        public string param2 { get; set; }
        public string jyrqOld { get; set; }
        public string zdhOld { get; set; }
        public string yxq { get; set; }
    }
}
