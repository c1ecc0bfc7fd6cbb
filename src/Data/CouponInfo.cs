using System;

namespace PelveVio.Data
{
    /// <summary>
    /// One coupon as exchanged with the platform; shared as the base for the voucher-check
    /// response.
    /// </summary>
    public class CouponInfo
    {
        /// <summary>
        /// 优惠券Id。
        /// </summary>
        public long CouponID;
        /// <summary>
        /// 优惠券名称
        /// </summary>
        public string CouponName;
        /// <summary>
        /// 优惠券规则编码
        /// </summary>
        public string CouponRuleNo;
        /// <summary>
        /// 优惠券副标题
        /// </summary>
        public string CouponSubtitle;
        /// <summary>
        /// 优惠券类型 1代金券 2折扣券
        /// </summary>
        public string CouponType;
        /// <summary>
        /// 优惠券编号 
        /// 不使用于WS-MallCard
        /// </summary>
        public string VCode;
        /// <summary>
        /// 优惠券说明 
        /// </summary>
        public string CouponDesc;
        /// <summary>
        /// 优惠券有效开始时间 
        /// </summary>
        public DateTime EnableTime;
        /// <summary>
        /// 优惠券有效结束时间 
        /// </summary>
        public DateTime OverdueTime;
        /// <summary>
        /// 优抵金额
        /// </summary>
        public string ReduceMoney;
        /// <summary>
        /// 优抵金额(分)。
        /// </summary>
        public string Deductible;
        /// <summary>
        /// 金额或折扣范围[0.1-0.99]
        /// </summary>
        public string DiscountAmount;
        /// <summary>
        /// 优惠券状态 
        /// 0 正常可用
        /// 1 已被领取
        /// 2 已被使用
        /// </summary>
        public int UseState;
        /// <summary>
        /// 商城补贴金额（现阶段该字段弃用为空）
        /// </summary>
        public string Subsidy;
        /// <summary>
        /// 商家承担金额
        /// </summary>
        public string SingleCosts;
    }
}
