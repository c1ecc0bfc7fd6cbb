using System;

namespace PelveVio.Data
{   
    /// <summary>
    /// Notice of a completed sale sent to the platform; amounts are doubles in currency units.
    /// </summary>
    public class Inform_Req : PublicDataReq
    {
        /// <summary>
        /// WS-MallCard交易ID
        /// </summary>
        public string TransID;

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
