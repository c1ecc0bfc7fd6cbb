/*
 * Batch coupon-cancel request: each entry pairs a coupon code with a trace number, and the
 * constructor starts the list empty so entries can be added without a null check.
 */
using System.Collections.Generic;

namespace PelveVio.Data
{
    public class CancelVoucher2_Req : PublicDataReq
    {
        /// <summary>
        /// 优惠券集合
        /// </summary>
        public List<CancelVoucher2_Base> CouponInfoList;

        public CancelVoucher2_Req()
        {
            CouponInfoList = new List<CancelVoucher2_Base>();
        }
    }

    public class CancelVoucher2_Base
    {
        /// <summary>
        /// 优惠券编码
        /// </summary>
        public string VCode;

        /// <summary>
        /// 交易流水号
        /// </summary>
        public string TraceID;
    }
}
