/*
 * Entry points for point-of-sale member, coupon, payment-notice, return and points calls. Each
 * public method follows one pattern: convert the untyped request twice through JSON, once into the
 * shared P_Innner_Request and once into the operation's own request class, reject the call with an
 * E2001 message if either conversion yields null or a required field is empty or out of range,
 * then pass both objects to the matching Bussiness.PosBussiness method. The business call's bool
 * and MsgInfo are returned unchanged; resObj is filled only after a successful business call, and
 * Inform_V2 never fills it. The methods keep no state, so they can be called in any order.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using CommonService.Utils.Common;
using CommonService.PubData;
using PelveVio.InnerData;
using PelveVio.Data;

namespace PelveVio.Proc
{
    public class PosProc
    {
        /// <summary>
        /// Accepts a card number, a mobile number or both; only a request with neither is rejected
        /// here.
        /// </summary>
        public static bool QueryMember(object reqObj, out object resObj, out MsgInfo msgInfo)
        {
            // Both outputs are cleared first, so every early return leaves resObj null and msgInfo
            // either null or set by the failing check.
            resObj = null;
            msgInfo = null;

            //入参
            // The request is sent through JSON so the same payload can be read as the shared inner
            // request and, below, as the operation-specific request. Fields that do not match a
            // target class are dropped on each read.
            P_Innner_Request _Innner_Request = JsonHelper.FromJson<P_Innner_Request>(JsonHelper.ToJson(reqObj));
            // No detail from the JSON layer is kept; each conversion failure is reported only with
            // this fixed text.
            if (_Innner_Request == null)
            {
                msgInfo = ErrorMsg.E2001("请求参数转换失败！");
                return false;
            }
            // A null here means the payload could not be read as the operation request; its
            // message differs from the shared-request failure above, so the two cases can be told
            // apart.
            QueryMember_Req mallReq = JsonHelper.FromJson<QueryMember_Req>(JsonHelper.ToJson(reqObj));
            if (mallReq == null)
            {
                msgInfo = ErrorMsg.E2001("交易请求参数转换失败！");
                return false;
            }
            if (String.IsNullOrEmpty(mallReq.MallCardNo) && String.IsNullOrEmpty(mallReq.Mobile))
            {
                msgInfo = ErrorMsg.E2001("入参无效");
                return false;
            }
            //
            QueryMember_Res mallRes;
            // On failure resObj stays null and msgInfo holds whatever PosBussiness.QueryMember
            // wrote into it.
            bool bres = Bussiness.PosBussiness.QueryMember(_Innner_Request, mallReq, out mallRes, out msgInfo);
            if (bres)
            {
                resObj = mallRes;
            }
            return bres;
        }

        public static bool QueryCoupon(object reqObj, out object resObj, out MsgInfo msgInfo)
        {
            resObj = null;
            msgInfo = null;

            //入参
            P_Innner_Request _Innner_Request = JsonHelper.FromJson<P_Innner_Request>(JsonHelper.ToJson(reqObj));
            if (_Innner_Request == null)
            {
                msgInfo = ErrorMsg.E2001("请求参数转换失败！");
                return false;
            }
            QueryVoucher_Req mallReq = JsonHelper.FromJson<QueryVoucher_Req>(JsonHelper.ToJson(reqObj));
            if (mallReq == null)
            {
                msgInfo = ErrorMsg.E2001("交易请求参数转换失败！");
                return false;
            }
            // Any one of Mobile, VCode or MallCardNo is enough to proceed; the test is for null or
            // empty only, so a whitespace-only value passes.
            if (String.IsNullOrEmpty(mallReq.Mobile) && String.IsNullOrEmpty(mallReq.VCode) && String.IsNullOrEmpty(mallReq.MallCardNo))
            {
                msgInfo = ErrorMsg.E2001("入参无效失败");
                return false;
            }
            //
            QueryVoucher_Res mallRes;
            bool bres = Bussiness.PosBussiness.QueryCoupon(_Innner_Request, mallReq, out mallRes, out msgInfo);
            if (bres)
            {
                resObj = mallRes;
            }
            return bres;
        }

        public static bool UseCheckCoupon_V2(object reqObj, out object resObj, out MsgInfo msgInfo)
        {
            resObj = null;
            msgInfo = null;

            //入参
            P_Innner_Request _Innner_Request = JsonHelper.FromJson<P_Innner_Request>(JsonHelper.ToJson(reqObj));
            if (_Innner_Request == null)
            {
                msgInfo = ErrorMsg.E2001("请求参数转换失败！");
                return false;
            }
            UseVoucherCheck_Req mallReq = JsonHelper.FromJson<UseVoucherCheck_Req>(JsonHelper.ToJson(reqObj));
            if (mallReq == null)
            {
                msgInfo = ErrorMsg.E2001("交易请求参数转换失败！");
                return false;
            }
            // Unlike QueryCoupon, this check needs VCode itself; Mobile or MallCardNo alone do not
            // satisfy it.
            if (String.IsNullOrEmpty(mallReq.VCode))
            {
                msgInfo = ErrorMsg.E2001("入参无效失败");
                return false;
            }
            //
            UseVoucherCheck_Res mallRes;
            bool bres = Bussiness.PosBussiness.UseCouponCheck_V2(_Innner_Request, mallReq, out mallRes, out msgInfo);
            if (bres)
            {
                resObj = mallRes;
            }
            return bres;
        }

        public static bool UseCoupon_V2(object reqObj, out object resObj, out MsgInfo msgInfo)
        {
            resObj = null;
            msgInfo = null;

            //入参
            P_Innner_Request _Innner_Request = JsonHelper.FromJson<P_Innner_Request>(JsonHelper.ToJson(reqObj));
            if (_Innner_Request == null)
            {
                msgInfo = ErrorMsg.E2001("请求参数转换失败！");
                return false;
            }
            UseVoucher_V2_Req mallReq = JsonHelper.FromJson<UseVoucher_V2_Req>(JsonHelper.ToJson(reqObj));
            if (mallReq == null)
            {
                msgInfo = ErrorMsg.E2001("交易请求参数转换失败！");
                return false;
            }
            // UseInfoList must hold at least one entry; the entries themselves are not checked
            // here, so an entry with empty fields reaches PosBussiness.UseCoupon_V2 as it is.
            if (mallReq.UseInfoList == null || mallReq.UseInfoList.Count <= 0)
            {
                msgInfo = ErrorMsg.E2001("入参无效失败");
                return false;
            }
            //
            UseVoucher_V2_Res mallRes;
            bool bres = Bussiness.PosBussiness.UseCoupon_V2(_Innner_Request, mallReq, out mallRes, out msgInfo);
            if (bres)
            {
                resObj = mallRes;
            }
            return bres;
        }

        public static bool CancelCoupon_V2(object reqObj, out object resObj, out MsgInfo msgInfo)
        {
            resObj = null;
            msgInfo = null;

            //入参
            P_Innner_Request _Innner_Request = JsonHelper.FromJson<P_Innner_Request>(JsonHelper.ToJson(reqObj));
            if (_Innner_Request == null)
            {
                msgInfo = ErrorMsg.E2001("请求参数转换失败！");
                return false;
            }
            CancelVoucher2_Req mallReq = JsonHelper.FromJson<CancelVoucher2_Req>(JsonHelper.ToJson(reqObj));
            if (mallReq == null)
            {
                msgInfo = ErrorMsg.E2001("交易请求参数转换失败！");
                return false;
            }
            // Same rule as UseCoupon_V2 but on CouponInfoList: a null list and an empty list are
            // both rejected, and the item contents go through unchecked.
            if (mallReq.CouponInfoList == null || mallReq.CouponInfoList.Count <= 0)
            {
                msgInfo = ErrorMsg.E2001("入参无效失败");
                return false;
            }
            //
            CancelVoucher2_Res mallRes;
            bool bres = Bussiness.PosBussiness.CancelCoupon_V2(_Innner_Request, mallReq, out mallRes, out msgInfo);
            if (bres)
            {
                resObj = mallRes;
            }
            return bres;
        }

        public static bool Inform_V2(object reqObj, out object resObj, out MsgInfo msgInfo)
        {
            resObj = null;
            msgInfo = null;

            //入参
            P_Innner_Request _Innner_Request = JsonHelper.FromJson<P_Innner_Request>(JsonHelper.ToJson(reqObj));
            if (_Innner_Request == null)
            {
                msgInfo = ErrorMsg.E2001("请求参数转换失败！");
                return false;
            }
            Inform_Req mallReq = JsonHelper.FromJson<Inform_Req>(JsonHelper.ToJson(reqObj));
            if (mallReq == null)
            {
                msgInfo = ErrorMsg.E2001("交易请求参数转换失败！");
                return false;
            }
            if (String.IsNullOrEmpty(mallReq.TransID))
            {
                msgInfo = ErrorMsg.E2001("入参[TransID]无效");
                return false;
            }
            // PayAmount must be strictly positive; zero and negative values are both refused, so
            // this path cannot record a zero-amount payment.
            if (mallReq.PayAmount <= 0)
            {
                msgInfo = ErrorMsg.E2001("入参[PayAmount]无效");
                return false;
            }
            //
            bool bres = Bussiness.PosBussiness.Inform(_Innner_Request, mallReq, out msgInfo);
            // Inform returns no result object, so resObj stays null even when bres is true;
            // callers can rely only on the bool and msgInfo.
            return bres;
        }

        public static bool Return(object reqObj, out object resObj, out MsgInfo msgInfo)
        {
            resObj = null;
            msgInfo = null;

            //入参
            P_Innner_Request _Innner_Request = JsonHelper.FromJson<P_Innner_Request>(JsonHelper.ToJson(reqObj));
            if (_Innner_Request == null)
            {
                msgInfo = ErrorMsg.E2001("请求参数转换失败！");
                return false;
            }
            Return_Req mallReq = JsonHelper.FromJson<Return_Req>(JsonHelper.ToJson(reqObj));
            if (mallReq == null)
            {
                msgInfo = ErrorMsg.E2001("交易请求参数转换失败！");
                return false;
            }
            // ReturnTradeID is the only field checked here; the other fields of Return_Req reach
            // PosBussiness.Return unchecked.
            if (String.IsNullOrEmpty(mallReq.ReturnTradeID))
            {
                msgInfo = ErrorMsg.E2001("入参[ReturnTradeID]无效");
                return false;
            }
            Return_Res mallRes;
            bool bres = Bussiness.PosBussiness.Return(_Innner_Request, mallReq, out mallRes, out msgInfo);
            if (bres)
            {
                resObj = mallRes;
            }
            return bres;
        }

        public static bool AddCent(object reqObj, out object resObj, out MsgInfo msgInfo)
        {
            resObj = null;
            msgInfo = null;

            //入参
            P_Innner_Request _Innner_Request = JsonHelper.FromJson<P_Innner_Request>(JsonHelper.ToJson(reqObj));
            if (_Innner_Request == null)
            {
                msgInfo = ErrorMsg.E2001("请求参数转换失败！");
                return false;
            }
            AddCent_Req mallReq = JsonHelper.FromJson<AddCent_Req>(JsonHelper.ToJson(reqObj));
            if (mallReq == null)
            {
                msgInfo = ErrorMsg.E2001("交易请求参数转换失败！");
                return false;
            }
            // As in QueryMember, either Mobile or MallCardNo is enough; the message names both
            // because only their joint absence is an error.
            if (String.IsNullOrEmpty(mallReq.Mobile) && String.IsNullOrEmpty(mallReq.MallCardNo))
            {
                msgInfo = ErrorMsg.E2001("入参[Mobile]和[MallCardNo]无效");
                return false;
            }
            //
            AddCent_Res mallRes;
            bool bres = Bussiness.PosBussiness.AddCent(_Innner_Request, mallReq, out mallRes, out msgInfo);
            if (bres)
            {
                resObj = mallRes;
            }
            return bres;
        }

        /// <summary>
        /// Clears both outputs and reports success without building anything, so a caller would
        /// receive a null tradeReq alongside true.
        /// </summary>
        private static bool MakeRequest(P_Innner_Request reqObj, out object tradeReq, out MsgInfo msgInfo)
        {
            tradeReq = null;
            msgInfo = null;

            return true;
        }

        /// <summary>
        /// Returns a fresh R_Innner_Resp holding only the constructor defaults, coupon amounts "0"
        /// and everything else null; neither input argument is read.
        /// </summary>
        private static bool MakeResponse(P_Innner_Request _Innner_Request, object resObj, out R_Innner_Resp _Innner_Resp, out MsgInfo msgInfo)
        {
            msgInfo = null;

            _Innner_Resp = new R_Innner_Resp();

            return true;
        }
    }
}
