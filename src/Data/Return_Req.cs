using System;

namespace PelveVio.Data
{   
    /// <summary>
    /// Return request; ReturnTradeID identifies the return itself, and the amounts use the same
    /// meaning as the sale notice.
    /// </summary>
    public class Return_Req : PublicDataReq
    {
        /// <summary>
        /// WS-MallCard交易ID(退货交易ID)
        /// </summary>
        public string ReturnTradeID;

        /// <summary>
        /// 退款金额！
        /// </summary>
        public double ReturnAmount;

        /// <summary>
        /// 交易时间。日期格式：yyyy-MM-dd HH:mm:ss
        /// </summary>       
        public DateTime TradeTime;

        /// <summary>
        /// 实付总金额。
        /// food_amt+gift_amt-point_amt-promotionamt
        /// </summary>            
        public double Amount;

        /// <summary>
        /// POS号。
        /// </summary>        
        public string POSID;

        /// <summary>
        /// 交易单号，一般POS上的小票号。
        /// </summary>      
        public string TradeSerialNo;
    }    
}
