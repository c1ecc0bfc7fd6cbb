namespace PelveVio.Data
{
    /// <summary>
    /// Voucher query by code, card number or mobile, together with the common store and order
    /// fields.
    /// </summary>
    public class QueryVoucher_Req : PublicDataReq
    {
        /// <summary>
        /// 优惠券编码
        /// </summary>
        public string VCode;

        /// <summary>
        /// 会员卡号、线上账号会员卡号                
        /// </summary>
        public string MallCardNo;

        /// <summary>
        /// 会员手机号码
        /// </summary>
        public string Mobile;
    }

    /// <summary>
    /// Unlike the other queries, this one does not inherit PublicDataReq, so it carries only the
    /// code.
    /// </summary>
    public class QueryVoucherByCode_Req
    {
        /// <summary>
        /// 优惠券编码
        /// </summary>
        public string VCode;
    }

    public class QueryVoucherByCardNo_Req:PublicDataReq
    {
        /// <summary>
        /// 会员卡号、线上账号会员卡号                
        /// </summary>
        public string MallCardNo;
    }

    public class QueryVoucherByMobile_Req : PublicDataReq
    {        
        /// <summary>
        /// 会员手机号码
        /// </summary>
        public string Mobile;
    }
}
