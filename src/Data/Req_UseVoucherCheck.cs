/*
 * UseVoucherCheck_Res adds nothing, so a check result has exactly CouponInfo's fields.
 */
namespace PelveVio.Data
{
    public class UseVoucherCheck_Req : PublicDataReq
    {
        /// <summary>
        /// 优惠券编码
        /// </summary>
        public string VCode;
    }

    public class UseVoucherCheck_Res: CouponInfo
    {

    }
}
