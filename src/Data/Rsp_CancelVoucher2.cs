/*
 * Per-coupon cancel results: each CancelVoucher2_Out keeps the VCode and TraceID of
 * CancelVoucher2_Base and adds a success flag, a code and a message. The constructor starts the
 * list empty rather than null.
 */
using System.Collections.Generic;

namespace PelveVio.Data
{
    public class CancelVoucher2_Res : PublicDataReq
    {
        public List<CancelVoucher2_Out> CouponInfoList;

        public CancelVoucher2_Res()
        {
            CouponInfoList = new List<CancelVoucher2_Out>();
        }
    }

    public class CancelVoucher2_Out: CancelVoucher2_Base
    {
        /// <summary>
        /// 是否成功
        /// </summary>
        public bool IsSuccess;

        /// <summary>
        /// 返回码
        /// </summary>
        public int Code;

        /// <summary>
        /// 返回说明文档
        /// </summary>
        public string Msg;
    }
}
