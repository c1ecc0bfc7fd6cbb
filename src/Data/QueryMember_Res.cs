namespace PelveVio.Data
{
    /// <summary>
    /// Member profile returned by the platform; numeric values such as Score arrive as strings.
    /// </summary>
    public class QueryMember_Res
    {
        /// <summary>
        /// 外部用户账号。
        /// </summary>
        public string OpenUserID;

        /// <summary>
        /// 会员昵称
        /// </summary>
        public string NickName;

        /// <summary>
        /// 头像
        /// </summary>
        public string Avatar;

        /// <summary>
        /// 会员手机号码
        /// </summary>
        public string Mobile;

        /// <summary>
        /// 会员WXOpenID
        /// </summary>
        public string WXOpenID;

        /// <summary>
        /// 会员卡号、线上账号会员卡号                
        /// </summary>
        public string MallCardNo;

        /// <summary>
        /// 会员卡名称。
        /// </summary>
        public string MallCardName;

        /// <summary>
        /// 会员总积分
        /// </summary>
        public string Score;

        /// <summary>
        /// 会员卡类型
        ///  2 兴趣卡
        ///  3 普通卡
        /// </summary>
        public string MallCardTypeID;

        /// <summary>
        /// 会员生日
        /// </summary>
        public string Birthday;

        /// <summary>
        /// mcpos中会员申请时间
        /// </summary>
        public string MallCardApplyTime;       
    }
}
