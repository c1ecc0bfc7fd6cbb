using System.Collections.Generic;

namespace PelveVio.Data
{
    /// <summary>
    /// Batch redemption result; each coupon carries its own code and message, so one failed item
    /// does not mean all items failed.
    /// </summary>
    public class UseVoucher_V2_Res : PublicDataReq
    {
        /// <summary>
        /// 核销标识。
        /// 1核销；2撤销
        /// </summary>
        public int Verification;

        /// <summary>
        /// 机器号代码； 门店小票号。
        /// </summary>
        public string POSID;

        /// <summary>
        /// 门店小票号。
        /// </summary>
        public string TradeSerialNo;

        public string ThirdOperator;

        /// <summary>
        /// 核销优惠券集合。
        /// </summary>
        public List<BatchUseByVCodes_Out> UseInfoList;

        /// <summary>
        /// Starts with an empty list so a response with no items can be enumerated without a null
        /// check.
        /// </summary>
        public UseVoucher_V2_Res()
        {
            UseInfoList = new List<BatchUseByVCodes_Out>();
        }
    }

    /// <summary>
    /// Per-coupon outcome; Code is a string and "0" means success.
    /// </summary>
    public class BatchUseByVCodes_Out
    {       
        /// <summary>
        /// 优惠券规则编码。
        /// </summary>
        public string CouponRuleNo;

        /// <summary>
        /// 优惠券编码。
        /// </summary>
        public string VCode;

        /// <summary>
        /// 操作时间
        /// </summary>
        public string OperatorTime;

        /// <summary>
        /// 程序返回码,0 成功，其他失败
        /// </summary>
        public string Code;

        /// <summary>
        /// 编码描述。
        /// </summary>
        public string CodeMsg;
    }
}
