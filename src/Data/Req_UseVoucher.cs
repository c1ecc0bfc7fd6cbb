using System.Collections.Generic;

namespace PelveVio.Data
{   
    /// <summary>
    /// Batch redemption or reversal request for several coupon codes.
    /// </summary>
    public class UseVoucher_V2_Req: PublicDataReq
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
        /// <summary>
        /// 外部订单编码
        /// </summary>
        public new string OrderNo;
        /// <summary>
        /// 第三方操作员工
        /// </summary>
        public string ThirdOperator;
        /// <summary>
        /// 核销或撤销结果
        /// </summary>
        public bool IsAllSuccess;

        /// <summary>
        /// 核销优惠券集合。
        /// </summary>
        public List<BatchUseByVCodes_In> UseInfoList;

        /// <summary>
        /// The list is created up front so callers can add codes without a null check.
        /// </summary>
        public UseVoucher_V2_Req()
        {
            UseInfoList = new List<BatchUseByVCodes_In>();
        }
    }

    public class BatchUseByVCodes_In
    {
        /// <summary>
        /// 优惠券编码。
        /// </summary>
        public string VCode;       
    }
}
