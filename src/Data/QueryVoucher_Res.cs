using System.Collections.Generic;

namespace PelveVio.Data
{
    /// <summary>
    /// Voucher query result: the matching coupons and their total count.
    /// </summary>
    public class QueryVoucher_Res
    {
        /// <summary>
        /// 优惠券集合
        /// </summary>
        public List<CouponInfo> CouponInfoList;

        /// <summary>
        /// 优惠券总个数
        /// </summary>
        public int Count;
    }
}
