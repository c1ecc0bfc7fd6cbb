using System;

namespace PelveVio.Data
{
    /// <summary>
    /// Points-earning request. TransID must be unique per transaction, and the member is named by
    /// either mobile or card number.
    /// </summary>
    public class AddCent_Req : PublicDataReq
    {
        /// <summary>
        /// 交易流水，门店系统根据来源渠道设定交易原始流水+来源渠道标识+ 门店号+系统时间（yyyyMMddHHmmss）其它（确保唯一）
        /// </summary>
        public string TransID;

        /// <summary>
        /// 会员手机号
        /// </summary>
        public string Mobile;

        /// <summary>
        /// 会员卡号 和会员号，手机号，二着之一
        /// </summary>
        public string MallCardNo;

        /// <summary>
        /// 交易时间。日期格式：yyyy-MM-dd HH:mm:ss
        /// </summary>
        public DateTime TradeTime;

        /// <summary>
        /// 实付总金额。
        /// food_amt + gift_amt - point_amt -promotionamt
        /// </summary>      
        public double PayAmount;

        /// <summary>
        /// POS号。
        /// </summary>        
        public string POSID;

        /// <summary>
        /// 交易单号，一般POS上的小票号。
        /// </summary>
        public string TradeSerialNo;

        /// <summary>
        /// 菜品总金额。
        /// nvl(food_amt,0)-nvl(foodpoint_amt,0)
        /// </summary>
        public double TotalAmount;

        /// <summary>
        /// 优惠金额。
        /// </summary>
        public double PromotionAmount;
    }

}
