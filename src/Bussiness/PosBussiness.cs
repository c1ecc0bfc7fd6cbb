/*
 * Forwards point-of-sale requests for member lookup, coupon lookup, coupon checking, redemption
 * and cancellation, sales notices, returns and points to a remote API, and turns each reply into a
 * typed result or an error message. Each public method first loads the interface settings for the
 * caller with PosDBProc.GetInterfaceParam. It fills shop identifiers from those settings,
 * serializes the request to JSON and calls APIClient.Init before posting through
 * APIClient.GetInstance. The client is shared, so Init must run just before each Post. Every reply
 * is read the same way: null or missing Data is a failure, and only Code 1 counts as success.
 */
using CommonService;
using CommonService.PubData;
using CommonService.Utils.Common;
using PelveVio.Data;
using PelveVio.DBProc;
using PelveVio.InnerData;
using Mc.OpenPlatform.Util;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace PelveVio.Bussiness
{
    /// <summary>
    /// Stateless static gateway; every method returns true with a filled out result, or false with
    /// msg set, and exceptions never escape because each body is wrapped in a catch-all.
    /// </summary>
    public class PosBussiness
    {
        /// <summary>
        /// Looks up one member by mobile number if one is given, otherwise by mall card number, and
        /// returns the remote member record in res. req is changed in place: empty shop identifiers
        /// are filled from the interface settings before it is serialized.
        /// </summary>
        public static bool QueryMember(P_Innner_Request reqObj, QueryMember_Req req, out QueryMember_Res res, out MsgInfo msg)
        {
            msg = null;
            string errMsg = string.Empty;
            res = null;
            try
            {
                // Settings for this store and interface; Val2, Appkey, Appsecret and Url configure
                // the client, Val4 turns interface-record saving on, and Val5 to Val7 hold default
                // shop identifiers.
                InterfaceParam param;
                // Without settings no call can be made, so the lookup error text is passed back
                // through E2002 and the method stops before touching the network.
                if (!PosDBProc.GetInterfaceParam(reqObj, out param, out errMsg))
                {
                    msg = ErrorMsg.E2002(errMsg);
                    return false;
                }

                // Caller values win here: each shop field is replaced only when it is unset
                // (McShopID zero or negative, strings null or empty) and the setting is non-empty.
                if(req.McShopID<=0 && !string.IsNullOrEmpty(param.Val5))
                {
                    // long.Parse throws on a non-numeric Val5, such as "12a"; the outer catch then
                    // turns this into a failed call with the exception message.
                    req.McShopID = long.Parse(param.Val5);
                }
                if(string.IsNullOrEmpty(req.CrmShopID) && !string.IsNullOrEmpty(param.Val6))
                {
                    req.CrmShopID = param.Val6;
                }
                if (string.IsNullOrEmpty(req.DevShopID) && !string.IsNullOrEmpty(param.Val7))
                {
                    req.DevShopID = param.Val7;
                }

                // One id per call, written with the "N" format (32 hex digits, no hyphens), so the
                // record saved before the call and the one saved after it can be paired.
                string UUId = Guid.NewGuid().ToString("N");

                // These routing fields belong to the internal request and are dropped from the
                // JSON sent out; the same list is reused by most methods below.
                string[] removeParams = new string[] { "interfaceId", "sktno", "jlbh", "orderNo", "storeId" };
                string reqJson = JsonHelper.ToJson(req, true, removeParams, Formatting.None);

                string backJson = "";
                // Init sets up the shared client with this caller's key, secret and base URL;
                // GetInstance.Post below depends on it, so another store's settings would be used
                // if the order were swapped.
                APIClient.Init(param.Val2, param.Appkey, param.Appsecret, param.Url);                
                // Mobile takes priority; when it is empty the card-number endpoint is called even
                // if MallCardNo is also empty, and the remote service decides the outcome.
                if (!string.IsNullOrEmpty(req.Mobile))
                {
                    LogHelper.InfoInterface("接口发送", "["+param.Url+"]手机号查会员方法[User/AdvancedInfo/v1/Get/ByMobile/]数据:" + reqJson);
                    // Only when Val4 is exactly "1": a record is saved with status -1 and no reply
                    // before the call, so a call that throws still leaves a trace.
                    if (param.Val4 == "1")
                    {
                        CommonUtils.SaveIntetfaceInfo(reqObj.StoreId, reqObj.OrderNo, reqObj.InterfaceId, "手机号查会员", param.Url + "User/AdvancedInfo/v1/Get/ByMobile/ 数据：" + reqJson, "", "", "", -1, UUId);
                    }
                    // Post is synchronous; if it throws, nothing after this runs, the second
                    // record is not saved, and the catch builds the message.
                    backJson = APIClient.GetInstance.Post("User/AdvancedInfo/v1/Get/ByMobile/", reqJson);
                    LogHelper.InfoInterface("接口返回", "["+param.Url+"]手机号查会员方法[User/AdvancedInfo/v1/Get/ByMobile/]数据:" + backJson);
                    if (param.Val4 == "1")
                    {
                        // The second save reuses UUId and carries the reply with status 1,
                        // completing the pair begun before the call.
                        CommonUtils.SaveIntetfaceInfo(reqObj.StoreId, reqObj.OrderNo, reqObj.InterfaceId, "手机号查会员", param.Url + "User/AdvancedInfo/v1/Get/ByMobile/ 数据：" + reqJson, backJson, "", "", 1, UUId);
                    }
                }
                else
                {
                    LogHelper.InfoInterface("接口发送", "["+param.Url+"]卡号查会员方法[User/AdvancedInfo/v1/Get/ByMallCardNo/]数据:" + reqJson);
                    if (param.Val4 == "1")
                    {
                        CommonUtils.SaveIntetfaceInfo(reqObj.StoreId, reqObj.OrderNo, reqObj.InterfaceId, "卡号查会员", param.Url + "User/AdvancedInfo/v1/Get/ByMallCardNo/ 数据：" + reqJson, "", "", "", -1, UUId);
                    }
                    backJson = APIClient.GetInstance.Post("User/AdvancedInfo/v1/Get/ByMallCardNo/", reqJson);
                    LogHelper.InfoInterface("接口返回", "["+param.Url+"]卡号查会员方法[User/AdvancedInfo/v1/Get/ByMallCardNo/]数据:" + backJson);
                    if (param.Val4 == "1")
                    {
                        CommonUtils.SaveIntetfaceInfo(reqObj.StoreId, reqObj.OrderNo, reqObj.InterfaceId, "卡号查会员", param.Url + "/User/AdvancedInfo/v1/Get/ByMallCardNo/ 数据：" + reqJson, backJson, "", "", 1, UUId);
                    }
                }

                // The reply is read as a generic envelope of Code, Message and Data; a null
                // result, as with an empty reply, is reported as a failure of its own.
                PublicDataRes<QueryMember_Res> dotNetData = JsonHelper.FromJson<PublicDataRes<QueryMember_Res>>(backJson);
                if (dotNetData == null)
                {
                    msg = ErrorMsg.E2002("查会员接口返回异常空值了！");
                    return false;
                }

                // Missing Data is a failure whatever the Code, so a Code of 1 with no Data still
                // returns false; the message joins Code and Message with no separator.
                if (dotNetData.Data == null)
                {
                    msg = ErrorMsg.E2002(dotNetData.Code + dotNetData.Message);
                    return false;
                }
                else
                {
                    // Code 1 is the only success value; any other code with Data present is a
                    // failure, with "!" placed between code and message.
                    if (dotNetData.Code == 1)
                    {
                        res = dotNetData.Data;
                        return true;
                    }
                    else
                    {
                        msg = ErrorMsg.E2002(dotNetData.Code + "!" + dotNetData.Message);
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Covers settings parse errors, network and serialization exceptions alike; res
                // stays null.
                msg = ErrorMsg.E2002("调用失败!" + ex.Message);
                return false;
            }
        }


        /// <summary>
        /// Finds coupons by the first non-empty key in the order VCode, then Mobile, then
        /// MallCardNo, each with its own endpoint and request shape. The result is always a
        /// QueryVoucher_Res, even for the single-coupon code lookup.
        /// </summary>
        public static bool QueryCoupon(P_Innner_Request reqObj, QueryVoucher_Req req, out QueryVoucher_Res res, out MsgInfo msg)
        {
            msg = null;
            string errMsg = string.Empty;
            res = null;
            try
            {
                InterfaceParam param;
                if (!PosDBProc.GetInterfaceParam(reqObj, out param, out errMsg))
                {
                    msg = ErrorMsg.E2002(errMsg);
                    return false;
                }

                // The client is set up once, before the branch, because every branch posts through
                // it.
                APIClient.Init(param.Val2, param.Appkey, param.Appsecret, param.Url);

                string backJson = "";
                string[] removeParams = new string[] { "interfaceId", "sktno", "jlbh", "orderNo", "storeId" };
                string reqJson = "";

                // A coupon code sends only VCode; shop identifiers and other request fields are
                // not sent on this path.
                if (!string.IsNullOrEmpty(req.VCode))
                {
                    reqJson = JsonHelper.ToJson(new QueryVoucherByCode_Req() { VCode = req.VCode }, false, removeParams, Formatting.None);
                    LogHelper.InfoInterface("接口发送", "[" + param.Url + "]通过券码查券[Coupon/v1/Get/ByVCode/]数据:" + reqJson);
                    // Unlike the other methods, the pairing id is created only when records will
                    // be saved, so it stays empty otherwise.
                    string UUId = "";
                    if (param.Val4 == "1")
                    {
                        UUId = Guid.NewGuid().ToString("N");
                        CommonUtils.SaveIntetfaceInfo(reqObj.StoreId, reqObj.OrderNo, reqObj.InterfaceId, "通过券码查券", param.Url + "/Coupon/v1/Get/ByVCode/ 数据：" + reqJson, "", "", "", -1, UUId);
                    }
                    backJson = APIClient.GetInstance.Post("Coupon/v1/Get/ByVCode/", reqJson);
                    LogHelper.InfoInterface("接口返回", "[" + param.Url + "]通过券码查券[Coupon/v1/Get/ByVCode/]数据:" + backJson);
                    if (param.Val4 == "1")
                    {
                        CommonUtils.SaveIntetfaceInfo(reqObj.StoreId, reqObj.OrderNo, reqObj.InterfaceId, "通过券码查券", param.Url + "/Coupon/v1/Get/ByVCode/ 数据：" + reqJson, backJson, "", "", 1, UUId);
                    }
                    // This endpoint returns one coupon rather than a list, so the envelope is
                    // typed to CouponInfo.
                    PublicDataRes<CouponInfo> dotNetData = JsonHelper.FromJson<PublicDataRes<CouponInfo>>(backJson);
                    if (dotNetData == null)
                    {
                        msg = ErrorMsg.E2002("接口返回异常空值了！");
                        return false;
                    }

                    if (dotNetData.Data == null)
                    {
                        msg = ErrorMsg.E2002(dotNetData.Code + dotNetData.Message);
                        return false;
                    }
                    else
                    {
                        if (dotNetData.Code == 1)
                        {
                            // The single coupon is wrapped as a list with Count 1 so callers get
                            // the same shape as the mobile and card lookups.
                            res = new QueryVoucher_Res();
                            res.Count = 1;
                            res.CouponInfoList = new List<CouponInfo>() { dotNetData.Data };
                            return true;
                        }
                        else
                        {
                            msg = ErrorMsg.E2002(dotNetData.Code + "!" + dotNetData.Message);
                            return false;
                        }
                    }

                }
                else if (!string.IsNullOrEmpty(req.Mobile))
                {
                    // A fresh request carries only the mobile number and shop identifiers from
                    // req.
                    QueryVoucherByMobile_Req reqByMobile = new QueryVoucherByMobile_Req() { Mobile = req.Mobile, McShopID = req.McShopID, CrmShopID = req.CrmShopID, DevShopID = req.DevShopID };
                    // Here a non-empty setting replaces the caller's shop values even when they
                    // are set, the reverse of the fill-only-if-empty rule in the other methods;
                    // for example McShopID 5 in req with Val5 "9" sends 9.
                    if (!string.IsNullOrEmpty(param.Val5))
                    {
                        reqByMobile.McShopID = long.Parse(param.Val5);
                    }
                    if (!string.IsNullOrEmpty(param.Val6))
                    {
                        reqByMobile.CrmShopID = param.Val6;
                    }
                    if (!string.IsNullOrEmpty(param.Val7))
                    {
                        reqByMobile.DevShopID = param.Val7;
                    }

                    reqJson = JsonHelper.ToJson(reqByMobile, false, removeParams, Formatting.None);
                    LogHelper.InfoInterface("接口发送", "["+param.Url+"]通过手机号查券[Coupon/v1/GetCanUse/ByMobile/]数据:" + reqJson);
                    string UUId = "";
                    if (param.Val4 == "1")
                    {
                        UUId = Guid.NewGuid().ToString("N");
                        CommonUtils.SaveIntetfaceInfo(reqObj.StoreId, reqObj.OrderNo, reqObj.InterfaceId, "通过手机号查券", param.Url + "/Coupon/v1/GetCanUse/ByMobile/ 数据：" + reqJson, "", "", "", -1, UUId);
                    }
                    backJson = APIClient.GetInstance.Post("Coupon/v1/GetCanUse/ByMobile/", reqJson);
                    LogHelper.InfoInterface("接口返回", "["+param.Url+"]通过手机号查券[Coupon/v1/GetCanUse/ByMobile/]数据:" + backJson);
                    if (param.Val4 == "1")
                    {
                        CommonUtils.SaveIntetfaceInfo(reqObj.StoreId, reqObj.OrderNo, reqObj.InterfaceId, "通过手机号查券", param.Url + "/Coupon/v1/GetCanUse/ByMobile/ 数据：" + reqJson, backJson, "", "", 1, UUId);
                    }
                    // The mobile and card lookups return the list result directly, so res is the
                    // remote object as deserialized.
                    PublicDataRes<QueryVoucher_Res> dotNetData = JsonHelper.FromJson<PublicDataRes<QueryVoucher_Res>>(backJson);
                    if (dotNetData == null)
                    {
                        msg = ErrorMsg.E2002("接口返回异常空值了！");
                        return false;
                    }

                    if (dotNetData.Data == null)
                    {
                        msg = ErrorMsg.E2002(dotNetData.Code + dotNetData.Message);
                        return false;
                    }
                    else
                    {
                        if (dotNetData.Code == 1)
                        {
                            res = dotNetData.Data;
                            return true;
                        }
                        else
                        {
                            msg = ErrorMsg.E2002(dotNetData.Code + "!" + dotNetData.Message);
                            return false;
                        }
                    }
                }
                else if (!string.IsNullOrEmpty(req.MallCardNo))
                {
                    // Same shape as the mobile branch but keyed by card number, with the same
                    // setting-over-request rule for shop identifiers.
                    QueryVoucherByCardNo_Req reqByCardNo = new QueryVoucherByCardNo_Req() { MallCardNo = req.MallCardNo, McShopID = req.McShopID, CrmShopID = req.CrmShopID, DevShopID = req.DevShopID };
                    if (!string.IsNullOrEmpty(param.Val5))
                    {
                        reqByCardNo.McShopID = long.Parse(param.Val5);
                    }
                    if (!string.IsNullOrEmpty(param.Val6))
                    {
                        reqByCardNo.CrmShopID = param.Val6;
                    }
                    if (!string.IsNullOrEmpty(param.Val7))
                    {
                        reqByCardNo.DevShopID = param.Val7;
                    }
                    // The card path serializes with the same options and removed fields as the
                    // mobile path.
                    reqJson = JsonHelper.ToJson(reqByCardNo, false, removeParams, Formatting.None);
                    LogHelper.InfoInterface("接口发送", "["+param.Url+"]通过会员卡号查券[Coupon/v1/GetCanUse/ByMallCardNo/]数据:" + reqJson);
                    string UUId = "";
                    if (param.Val4 == "1")
                    {
                        UUId = Guid.NewGuid().ToString("N");
                        CommonUtils.SaveIntetfaceInfo(reqObj.StoreId, reqObj.OrderNo, reqObj.InterfaceId, "通过会员卡号查券", param.Url + "/Coupon/v1/GetCanUse/ByMallCardNo// 数据：" + reqJson, "", "", "", -1, UUId);
                    }
                    backJson = APIClient.GetInstance.Post("Coupon/v1/GetCanUse/ByMallCardNo/", reqJson);
                    LogHelper.InfoInterface("接口返回", "["+param.Url+"]通过会员卡号查券[Coupon/v1/GetCanUse/ByMallCardNo/]数据:" + backJson);
                    if (param.Val4 == "1")
                    {
                        CommonUtils.SaveIntetfaceInfo(reqObj.StoreId, reqObj.OrderNo, reqObj.InterfaceId, "通过会员卡号查券", param.Url + "/Coupon/v1/GetCanUse/ByMallCardNo/ 数据：" + reqJson, backJson, "", "", 1, UUId);
                    }
                    PublicDataRes<QueryVoucher_Res> dotNetData = JsonHelper.FromJson<PublicDataRes<QueryVoucher_Res>>(backJson);
                    if (dotNetData == null)
                    {
                        msg = ErrorMsg.E2002("接口返回异常空值了！");
                        return false;
                    }

                    if (dotNetData.Data == null)
                    {
                        msg = ErrorMsg.E2002(dotNetData.Code + dotNetData.Message);
                        return false;
                    }
                    else
                    {
                        if (dotNetData.Code == 1)
                        {
                            res = dotNetData.Data;
                            return true;
                        }
                        else
                        {
                            msg = ErrorMsg.E2002(dotNetData.Code + "!" + dotNetData.Message);
                            return false;
                        }
                    }
                }
                else
                {
                    // None of the three keys was given, so no endpoint is called and nothing is
                    // logged or saved.
                    msg = ErrorMsg.E2002("传入参数无效！");
                    return false;
                }
            }
            catch (Exception ex)
            {
                msg = ErrorMsg.E2002("调用失败!" + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Checks a coupon code with the remote service before redemption and returns its verdict
        /// in res. It follows the common pattern: fill empty shop fields from settings, serialize,
        /// post once, and read the envelope.
        /// </summary>
        public static bool UseCouponCheck_V2(P_Innner_Request reqObj, UseVoucherCheck_Req req, out UseVoucherCheck_Res res, out MsgInfo msg)
        {
            msg = null;
            string errMsg = string.Empty;
            res = null;
            try
            {
                InterfaceParam param;
                if (!PosDBProc.GetInterfaceParam(reqObj, out param, out errMsg))
                {
                    msg = ErrorMsg.E2002(errMsg);
                    return false;
                }

                if(req.McShopID<=0 && !string.IsNullOrEmpty(param.Val5))
                {
                    req.McShopID = long.Parse(param.Val5);
                }

                if(string.IsNullOrEmpty(req.CrmShopID) && !string.IsNullOrEmpty(param.Val6))
                {
                    req.CrmShopID = param.Val6;
                }

                if (string.IsNullOrEmpty(req.DevShopID) && !string.IsNullOrEmpty(param.Val7))
                {
                    req.DevShopID = param.Val7;
                }
                // The id is created before the settings check on Val4, so it exists even when no
                // records are saved.
                string UUId = Guid.NewGuid().ToString("N");
                string[] removeParams = new string[] { "interfaceId", "sktno", "jlbh", "orderNo", "storeId" };
                string reqJson = JsonHelper.ToJson(req, false, removeParams, Formatting.None);
                APIClient.Init(param.Val2, param.Appkey, param.Appsecret, param.Url);
                LogHelper.InfoInterface("接口发送", "["+param.Url+"]券核销检查[Coupon/Code/v1/Check/ByVCode/Standard]数据:" + reqJson);
                if (param.Val4 == "1")
                {
                    CommonUtils.SaveIntetfaceInfo(reqObj.StoreId, reqObj.OrderNo, reqObj.InterfaceId, "券核销检查", param.Url + "/Coupon/Code/v1/Check/ByVCode/Standard 数据：" + reqJson, "", "", "", -1, UUId);
                }
                // The reply is logged under a label different from the request log line, but both
                // use the same endpoint path.
                string backJson = APIClient.GetInstance.Post("Coupon/Code/v1/Check/ByVCode/Standard", reqJson);

                LogHelper.InfoInterface("接口返回", "["+param.Url+"]券核销2方法[Coupon/Code/v1/Check/ByVCode/Standard]数据:" + backJson);
                if (param.Val4 == "1")
                {
                    CommonUtils.SaveIntetfaceInfo(reqObj.StoreId, reqObj.OrderNo, reqObj.InterfaceId, "券核销检查", param.Url + "/Coupon/Code/v1/Check/ByVCode/Standard 数据：" + reqJson, backJson, "", "", 1, UUId);
                }
                // Success needs both non-null Data and Code 1, as in every other method here.
                PublicDataRes<UseVoucherCheck_Res> dotNetData = JsonHelper.FromJson<PublicDataRes<UseVoucherCheck_Res>>(backJson);
                if (dotNetData == null)
                {
                    msg = ErrorMsg.E2002("接口返回异常空值了！");
                    return false;
                }

                if (dotNetData.Data == null)
                {
                    msg = ErrorMsg.E2002(dotNetData.Code + dotNetData.Message);
                    return false;
                }
                else
                {
                    if (dotNetData.Code == 1)
                    {
                        res = dotNetData.Data;
                        return true;
                    }
                    else
                    {
                        msg = ErrorMsg.E2002(dotNetData.Code + "!" + dotNetData.Message);
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ErrorMsg.E2002("调用失败!" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Redeems coupons in one batch call and returns the remote result in res. Besides shop
        /// identifiers, it sets defaults on req for Verification, IsAllSuccess and POSID before
        /// sending, so the caller's request object changes.
        /// </summary>
        public static bool UseCoupon_V2(P_Innner_Request reqObj, UseVoucher_V2_Req req, out UseVoucher_V2_Res res, out MsgInfo msg)
        {
            msg = null;
            string errMsg = string.Empty;
            res = null;
            try
            {
                InterfaceParam param;
                if (!PosDBProc.GetInterfaceParam(reqObj, out param, out errMsg))
                {
                    msg = ErrorMsg.E2002(errMsg);
                    return false;
                }

                // A zero or negative Verification is replaced with 3; any positive value from the
                // caller is kept as is.
                if(req.Verification<=0)
                {
                    req.Verification = 3;
                }

                if(req.McShopID<=0 && !string.IsNullOrEmpty(param.Val5))
                {
                    req.McShopID = long.Parse(param.Val5);
                }

                if(string.IsNullOrEmpty(req.CrmShopID) && !string.IsNullOrEmpty(param.Val6))
                {
                    req.CrmShopID = param.Val6;
                }

                if (string.IsNullOrEmpty(req.DevShopID) && !string.IsNullOrEmpty(param.Val7))
                {
                    req.DevShopID = param.Val7;
                }

                // Always forced to true, overwriting whatever the caller passed.
                req.IsAllSuccess = true;
                // When the caller gave no POSID, the terminal number from the inner request is
                // used instead.
                if (string.IsNullOrEmpty(req.POSID))
                {
                    req.POSID = reqObj.Sktno;
                }

                string UUId = Guid.NewGuid().ToString("N");
                // orderNo is left out of this list, so unlike the lookups it is kept in the JSON
                // sent for redemption.
                string[] removeParams = new string[] { "interfaceId", "sktno", "jlbh", "storeId" };
                string reqJson = JsonHelper.ToJson(req, false, removeParams, Formatting.None);
                APIClient.Init(param.Val2, param.Appkey, param.Appsecret, param.Url);
                LogHelper.InfoInterface("接口发送", "["+param.Url+"]券核销2方法[Coupon/Code/v2/BatchUse/ByVCodes/Standard]数据:" + reqJson);
                if (param.Val4 == "1")
                {
                    CommonUtils.SaveIntetfaceInfo(reqObj.StoreId, reqObj.OrderNo, reqObj.InterfaceId, "券核销2", param.Url + "/Coupon/Code/v2/BatchUse/ByVCodes/Standard 数据：" + reqJson, "", "", "", -1, UUId);
                }
                // The posted path ends with a slash while the logged and saved path does not; the
                // log text does not change what is sent.
                string backJson = APIClient.GetInstance.Post("Coupon/Code/v2/BatchUse/ByVCodes/Standard/", reqJson);

                LogHelper.InfoInterface("接口返回", "["+param.Url+"]券核销2方法[Coupon/Code/v2/BatchUse/ByVCodes/Standard]数据:" + backJson);
                if (param.Val4 == "1")
                {
                    CommonUtils.SaveIntetfaceInfo(reqObj.StoreId, reqObj.OrderNo, reqObj.InterfaceId, "券核销2", param.Url + "/Coupon/Code/v2/BatchUse/ByVCodes/Standard 数据：" + reqJson, backJson, "", "", 1, UUId);
                }
                PublicDataRes<UseVoucher_V2_Res> dotNetData = JsonHelper.FromJson<PublicDataRes<UseVoucher_V2_Res>>(backJson);
                if (dotNetData == null)
                {
                    msg = ErrorMsg.E2002("接口返回异常空值了！");
                    return false;
                }

                if (dotNetData.Data == null)
                {
                    msg = ErrorMsg.E2002(dotNetData.Code + dotNetData.Message);
                    return false;
                }
                else
                {
                    if (dotNetData.Code == 1)
                    {
                        res = dotNetData.Data;
                        return true;
                    }
                    else
                    {
                        msg = ErrorMsg.E2002(dotNetData.Code + "!" + dotNetData.Message);
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ErrorMsg.E2002("调用失败!" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Reverses an earlier coupon redemption through the v2 cancel endpoint and returns the
        /// remote result. Shop identifiers are filled only when empty, and its error texts carry
        /// the operation name so failures can be told apart from other calls.
        /// </summary>
        public static bool CancelCoupon_V2(P_Innner_Request reqObj, CancelVoucher2_Req req, out CancelVoucher2_Res res, out MsgInfo msg)
        {
            msg = null;
            string errMsg = string.Empty;
            res = null;
            try
            {
                InterfaceParam param;
                if (!PosDBProc.GetInterfaceParam(reqObj, out param, out errMsg))
                {
                    msg = ErrorMsg.E2002(errMsg);
                    return false;
                }

                if(req.McShopID<=0 && !string.IsNullOrEmpty(param.Val5))
                {
                    req.McShopID = long.Parse(param.Val5);
                }

                if(string.IsNullOrEmpty(req.CrmShopID) && !string.IsNullOrEmpty(param.Val6))
                {
                    req.CrmShopID = param.Val6;
                }

                if (string.IsNullOrEmpty(req.DevShopID) && !string.IsNullOrEmpty(param.Val7))
                {
                    req.DevShopID = param.Val7;
                }

                string UUId = Guid.NewGuid().ToString("N");
                // As with redemption, orderNo stays in the outgoing JSON while the other routing
                // fields are removed.
                string[] removeParams = new string[] { "interfaceId", "sktno", "jlbh", "storeId" };
                string reqJson = JsonHelper.ToJson(req, false, removeParams, Formatting.None);
                APIClient.Init(param.Val2, param.Appkey, param.Appsecret, param.Url);
                LogHelper.InfoInterface("接口发送", "["+param.Url+"]券撤销核销V2[Coupon/Code/v2/CancelUse/]数据:" + reqJson);
                if (param.Val4 == "1")
                {
                    CommonUtils.SaveIntetfaceInfo(reqObj.StoreId, reqObj.OrderNo, reqObj.InterfaceId, "券撤销核销V2", param.Url + "Coupon/Code/v2/CancelUse/ 数据：" + reqJson, "", "", "", -1, UUId);
                }
                // Base URL and path are joined with no separator in the saved record, unlike the
                // coupon lookups which add one.
                string backJson = APIClient.GetInstance.Post("Coupon/Code/v2/CancelUse/", reqJson);

                LogHelper.InfoInterface("接口返回", "["+param.Url+"]券撤销核销V2[Coupon/Code/v2/CancelUse/]数据:" + backJson);
                if (param.Val4 == "1")
                {
                    CommonUtils.SaveIntetfaceInfo(reqObj.StoreId, reqObj.OrderNo, reqObj.InterfaceId, "券撤销核销V2", param.Url + "Coupon/Code/v2/CancelUse/ 数据：" + reqJson, backJson, "", "", 1, UUId);
                }
                PublicDataRes<CancelVoucher2_Res> dotNetData = JsonHelper.FromJson<PublicDataRes<CancelVoucher2_Res>>(backJson);
                if (dotNetData == null)
                {
                    msg = ErrorMsg.E2002("券撤销核销V2接口返回异常空值了！");
                    return false;
                }

                if (dotNetData.Data == null)
                {
                    msg = ErrorMsg.E2002(dotNetData.Code + dotNetData.Message);
                    return false;
                }
                else
                {
                    if (dotNetData.Code == 1)
                    {
                        res = dotNetData.Data;
                        return true;
                    }
                    else
                    {
                        msg = ErrorMsg.E2002(dotNetData.Code + "!" + dotNetData.Message);
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception message is prefixed with the operation name rather than the
                // generic failure text.
                msg = ErrorMsg.E2002("券撤销核销V2调用失败!" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Sends sales data to the remote service and reports only success or failure; there is no
        /// result object, so msg is the sole output.
        /// </summary>
        public static bool Inform(P_Innner_Request reqObj, Inform_Req req, out MsgInfo msg)
        {
            msg = null;
            string errMsg = string.Empty;
            try
            {
                InterfaceParam param;
                if (!PosDBProc.GetInterfaceParam(reqObj, out param, out errMsg))
                {
                    msg = ErrorMsg.E2002(errMsg);
                    return false;
                }

                if(req.McShopID<=0 && !string.IsNullOrEmpty(param.Val5))
                {
                    req.McShopID = long.Parse(param.Val5);
                }

                if(string.IsNullOrEmpty(req.CrmShopID) && !string.IsNullOrEmpty(param.Val6))
                {
                    req.CrmShopID = param.Val6;
                }
                if (string.IsNullOrEmpty(req.DevShopID) && !string.IsNullOrEmpty(param.Val7))
                {
                    req.DevShopID = param.Val7;
                }
                string UUId = Guid.NewGuid().ToString("N");

                string[] removeParams = new string[] { "interfaceId", "sktno", "jlbh", "orderNo", "storeId" };
                string reqJson = JsonHelper.ToJson(req, true, removeParams, Formatting.None);

                string backJson = "";
                // The braces after Init only group the send, log and save steps and have no effect
                // on control flow.
                APIClient.Init(param.Val2, param.Appkey, param.Appsecret, param.Url);
                {
                    LogHelper.InfoInterface("接口发送", "[" + param.Url + "]消费数据通知V2方法[Consume/v2/Data/Inform/]数据:" + reqJson);
                    if (param.Val4 == "1")
                    {
                        CommonUtils.SaveIntetfaceInfo(reqObj.StoreId, reqObj.OrderNo, reqObj.InterfaceId, "消费数据通知V2", param.Url + "Consume/v2/Data/Inform/ 数据：" + reqJson, "", "", "", -1, UUId);
                    }
                    backJson = APIClient.GetInstance.Post("Consume/v2/Data/Inform/", reqJson);
                    LogHelper.InfoInterface("接口返回", "[" + param.Url + "]消费数据通知V2方法[Consume/v2/Data/Inform/]数据:" + backJson);
                    if (param.Val4 == "1")
                    {
                        CommonUtils.SaveIntetfaceInfo(reqObj.StoreId, reqObj.OrderNo, reqObj.InterfaceId, "消费数据通知V2", param.Url + "Consume/v2/Data/Inform/ 数据：" + reqJson, backJson, "", "", 1, UUId);
                    }
                }

                // The reply body is not used, so Data is read as a plain object only to test it
                // for null.
                PublicDataRes<object> dotNetData = JsonHelper.FromJson<PublicDataRes<object>>(backJson);
                if (dotNetData == null)
                {
                    msg = ErrorMsg.E2002("消费数据通知接口返回异常空值了！");
                    return false;
                }

                if (dotNetData.Data == null)
                {
                    msg = ErrorMsg.E2002(dotNetData.Code + dotNetData.Message);
                    return false;
                }
                else
                {
                    // Success returns true with msg still null, as set at entry.
                    if (dotNetData.Code == 1)
                    {
                        return true;
                    }
                    else
                    {
                        msg = ErrorMsg.E2002(dotNetData.Code + "!" + dotNetData.Message);
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ErrorMsg.E2002("消费数据通知接口处理异常!" + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Runs a return with point reversal remotely and returns the remote result in res. Request
        /// preparation, the single post and the envelope checks match Inform.
        /// </summary>
        public static bool Return(P_Innner_Request reqObj, Return_Req req, out Return_Res res, out MsgInfo msg)
        {
            msg = null;
            string errMsg = string.Empty;
            res = null;
            try
            {
                InterfaceParam param;
                if (!PosDBProc.GetInterfaceParam(reqObj, out param, out errMsg))
                {
                    msg = ErrorMsg.E2002(errMsg);
                    return false;
                }

                if(req.McShopID<=0 && !string.IsNullOrEmpty(param.Val5))
                {
                    req.McShopID = long.Parse(param.Val5);
                }

                if(string.IsNullOrEmpty(req.CrmShopID) && !string.IsNullOrEmpty(param.Val6))
                {
                    req.CrmShopID = param.Val6;
                }
                if (string.IsNullOrEmpty(req.DevShopID) && !string.IsNullOrEmpty(param.Val7))
                {
                    req.DevShopID = param.Val7;
                }
                string UUId = Guid.NewGuid().ToString("N");

                string[] removeParams = new string[] { "interfaceId", "sktno", "jlbh", "orderNo", "storeId" };
                // Serialized with the same options and removed fields as the member lookup and
                // Inform.
                string reqJson = JsonHelper.ToJson(req, true, removeParams, Formatting.None);

                string backJson = "";
                APIClient.Init(param.Val2, param.Appkey, param.Appsecret, param.Url);
                {
                    LogHelper.InfoInterface("接口发送", "[" + param.Url + "]执行退货退积分[Return/v1/Execute/]数据:" + reqJson);
                    if (param.Val4 == "1")
                    {
                        CommonUtils.SaveIntetfaceInfo(reqObj.StoreId, reqObj.OrderNo, reqObj.InterfaceId, "执行退货退积分", param.Url + "Return/v1/Execute/ 数据：" + reqJson, "", "", "", -1, UUId);
                    }
                    backJson = APIClient.GetInstance.Post("Return/v1/Execute/", reqJson);
                    LogHelper.InfoInterface("接口返回", "[" + param.Url + "]执行退货退积分[Return/v1/Execute/]数据:" + backJson);
                    if (param.Val4 == "1")
                    {
                        CommonUtils.SaveIntetfaceInfo(reqObj.StoreId, reqObj.OrderNo, reqObj.InterfaceId, "执行退货退积分", param.Url + "Return/v1/Execute/ 数据：" + reqJson, backJson, "", "", 1, UUId);
                    }
                }

                // Code 1 with Data present is needed for res to be set; every other case leaves
                // res null.
                PublicDataRes<Return_Res> dotNetData = JsonHelper.FromJson<PublicDataRes<Return_Res>>(backJson);
                if (dotNetData == null)
                {
                    msg = ErrorMsg.E2002("执行退货退积分接口返回异常空值了！");
                    return false;
                }

                if (dotNetData.Data == null)
                {
                    msg = ErrorMsg.E2002(dotNetData.Code + dotNetData.Message);
                    return false;
                }
                else
                {
                    if (dotNetData.Code == 1)
                    {
                        res = dotNetData.Data;
                        return true;
                    }
                    else
                    {
                        msg = ErrorMsg.E2002(dotNetData.Code + "!" + dotNetData.Message);
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ErrorMsg.E2002("执行退货退积分接口处理异常!" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Adds consumption points by mobile when one is given, otherwise by mall card number,
        /// using a v2 endpoint for mobile and a v1 endpoint for card. Shop identifiers are filled
        /// before the branch, so both paths send the same shop values.
        /// </summary>
        public static bool AddCent(P_Innner_Request reqObj, AddCent_Req req, out AddCent_Res res, out MsgInfo msg)
        {
            msg = null;
            string errMsg = string.Empty;
            res = null;
            try
            {
                InterfaceParam param;
                if (!PosDBProc.GetInterfaceParam(reqObj, out param, out errMsg))
                {
                    msg = ErrorMsg.E2002(errMsg);
                    return false;
                }

                if(req.McShopID<=0 && !string.IsNullOrEmpty(param.Val5))
                {
                    req.McShopID = long.Parse(param.Val5);
                }

                if(string.IsNullOrEmpty(req.CrmShopID) && !string.IsNullOrEmpty(param.Val6))
                {
                    req.CrmShopID = param.Val6;
                }
                if (string.IsNullOrEmpty(req.DevShopID) && !string.IsNullOrEmpty(param.Val7))
                {
                    req.DevShopID = param.Val7;
                }
                // Created once before the branch, so the before and after records of whichever
                // endpoint runs share it.
                string UUId = Guid.NewGuid().ToString("N");

                string backJson = "";
                APIClient.Init(param.Val2, param.Appkey, param.Appsecret, param.Url);

                // Mobile wins over card number; an empty Mobile always takes the card path even if
                // MallCardNo is also empty.
                if (!string.IsNullOrEmpty(req.Mobile))
                {
                    // The mobile request drops MallCardNo, so each endpoint receives only its own
                    // member key.
                    string[] removeParams = new string[] { "interfaceId", "sktno", "jlbh", "orderNo", "storeId", "MallCardNo" };
                    string reqJson = JsonHelper.ToJson(req, true, removeParams, Formatting.None);
                    LogHelper.InfoInterface("接口发送", "[" + param.Url + "]通过手机号增加消费积分V2[User/Score/V2/Consume/Plus/ByMobile/]数据:" + reqJson);
                    if (param.Val4 == "1")
                    {
                        CommonUtils.SaveIntetfaceInfo(reqObj.StoreId, reqObj.OrderNo, reqObj.InterfaceId, "通过手机号增加消费积分V2", param.Url + "User/Score/V2/Consume/Plus/ByMobile/ 数据：" + reqJson, "", "", "", -1, UUId);
                    }
                    backJson = APIClient.GetInstance.Post("User/Score/V2/Consume/Plus/ByMobile/", reqJson);
                    LogHelper.InfoInterface("接口返回", "[" + param.Url + "]通过手机号增加消费积分V2[User/Score/V2/Consume/Plus/ByMobile/]数据:" + backJson);
                    if (param.Val4 == "1")
                    {
                        CommonUtils.SaveIntetfaceInfo(reqObj.StoreId, reqObj.OrderNo, reqObj.InterfaceId, "通过手机号增加消费积分V2", param.Url + "User/Score/V2/Consume/Plus/ByMobile/ 数据：" + reqJson, backJson, "", "", 1, UUId);
                    }
                }
                else
                {
                    // The card request drops Mobile, the mirror of the mobile branch.
                    string[] removeParams = new string[] { "interfaceId", "sktno", "jlbh", "orderNo", "storeId", "Mobile" };
                    string reqJson = JsonHelper.ToJson(req, true, removeParams, Formatting.None);
                    LogHelper.InfoInterface("接口发送", "[" + param.Url + "]通过会员卡号增加消费积分[User/Score/V1/Consume/Plus/ByMallCardNo/]数据:" + reqJson);
                    if (param.Val4 == "1")
                    {
                        CommonUtils.SaveIntetfaceInfo(reqObj.StoreId, reqObj.OrderNo, reqObj.InterfaceId, "通过会员卡号增加消费积分", param.Url + "User/Score/V1/Consume/Plus/ByMallCardNo/ 数据：" + reqJson, "", "", "", -1, UUId);
                    }
                    // Card-number points go to the V1 path while mobile uses V2; both replies are
                    // parsed as the same AddCent_Res envelope below.
                    backJson = APIClient.GetInstance.Post("User/Score/V1/Consume/Plus/ByMallCardNo/", reqJson);
                    LogHelper.InfoInterface("接口返回", "[" + param.Url + "]通过会员卡号增加消费积分[User/Score/V1/Consume/Plus/ByMallCardNo/]数据:" + backJson);
                    if (param.Val4 == "1")
                    {
                        CommonUtils.SaveIntetfaceInfo(reqObj.StoreId, reqObj.OrderNo, reqObj.InterfaceId, "通过会员卡号增加消费积分", param.Url + "User/Score/V1/Consume/Plus/ByMallCardNo/ 数据：" + reqJson, backJson, "", "", 1, UUId);
                    }
                }


                // backJson is set in both branches, so the envelope checks below apply to
                // whichever endpoint was called.
                PublicDataRes<AddCent_Res> dotNetData = JsonHelper.FromJson<PublicDataRes<AddCent_Res>>(backJson);
                if (dotNetData == null)
                {
                    msg = ErrorMsg.E2002("增加消费积分返回异常空值了！");
                    return false;
                }

                if (dotNetData.Data == null)
                {
                    msg = ErrorMsg.E2002(dotNetData.Code + dotNetData.Message);
                    return false;
                }
                else
                {
                    if (dotNetData.Code == 1)
                    {
                        res = dotNetData.Data;
                        return true;
                    }
                    else
                    {
                        msg = ErrorMsg.E2002(dotNetData.Code + "!" + dotNetData.Message);
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from parsing Val5, serialization or the post ends here with res
                // null.
                msg = ErrorMsg.E2002("增加消费积分接口处理异常!" + ex.Message);
                return false;
            }
        }
    }
}
