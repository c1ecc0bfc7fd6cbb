namespace PelveVio.Data
{
    /// <summary>
    /// Member lookup by mobile number or card number.
    /// </summary>
    public class QueryMember_Req : PublicDataReq
    {
        /// <summary>
        /// 会员手机号码
        /// </summary>
        public string Mobile;

        /// <summary>
        /// 会员卡号、线上账号会员卡号                
        /// </summary>
        public string MallCardNo;
    }
}
