/*
 * Reads and writes two tables through DbHelper with named bind parameters: POS_INTERFACE, which
 * holds per-interface settings and a cached third-party token, and ORDER_PAYMENT_DETAIL, which
 * records payment lines for orders. GetTokenForDB and SaveTokenForDB share the POS_INTERFACE row
 * with ID 13 for a given app key, keeping the token in VAL5 and its save time in VAL6, so a token
 * saved by one is served by the other for up to an hour. SavePaymentDetail inserts rows with LX 5
 * and GetPaymentDetail filters on LX 5 by default, so they work on the same set of rows. Failures
 * are reported through a bool or null return plus an out message, except for parsing and null
 * access that happen outside a try block.
 */
using CommonService;
using CommonService.PubData;
using CommonService.Utils.Db;
using System;
using System.Data;
using System.Linq;
using System.Text;
using PelveVio.Data;
using PelveVio.InnerData;
using CommonService.Utils.Common;
using CommonService.CommonProc;

namespace PelveVio.DBProc
{
    /// <summary>
    /// All members are static and the class keeps no fields, so nothing is held here between calls
    /// and each call runs its own queries through DbHelper.
    /// </summary>
    public class PosDBProc
    {
        #region 接口参数

        /// <summary>
        /// 获取接口参数
        /// </summary>       
        /// <param name="msg"></param>
        /// <returns></returns>
        public static bool GetInterfaceParam(P_Innner_Request req, out InterfaceParam res, out  string msg)
        {
            // Looks up one POS_INTERFACE row and copies it into res; returns false with a message
            // when no row matches or the query throws, and true otherwise.
            msg = string.Empty;
            res = null;
            StringBuilder sb = new StringBuilder();
            try
            {
                // An empty interface id is replaced by "15" on the caller's request object itself,
                // so the caller sees the changed value after the call.
                if (string.IsNullOrEmpty(req.InterfaceId))
                {
                    req.InterfaceId = "15";
                }

                sb.Append("select ID,NAME,APPKEY,APPSECRET,URL,VAL1,VAL2,VAL3,VAL4,VAL5,VAL6,VAL7,VAL8 from POS_INTERFACE WHERE ID=:ID ");
                // The register filter accepts either the row whose VAL1 equals this register or
                // the row whose VAL1 is -1 (bound below as SKTNO1), so a shared row can serve
                // registers that have no row of their own.
                if (!string.IsNullOrEmpty(req.Sktno))
                {
                    sb.Append(" AND (VAL1=:SKTNO OR VAL1=:SKTNO1) ");
                }

                // The store filter works the same way against FDBH, with -1 bound as FDBH1 as the
                // fallback value.
                if (!string.IsNullOrEmpty(req.StoreId))
                {
                    sb.Append(" AND (FDBH=:FDBH OR FDBH=:FDBH1) ");
                }


                if (!string.IsNullOrEmpty(req.StoreId))
                {
                    sb.Append(" AND (FDBH=:FDBH OR FDBH=:FDBH1) ");
                }

                // Only the first row is read below, so when a register-specific row and the -1 row
                // both match, this descending order on VAL1 decides which one is used.
                sb.Append(" order by VAL1 DESC");

                // Property names of this anonymous object match the :NAME placeholders in the SQL;
                // SKTNO1 and FDBH1 carry the -1 fallback value for both filters.
                object paras = new { ID = req.InterfaceId, SKTNO = req.Sktno, SKTNO1 = -1, FDBH = req.StoreId, FDBH1 = -1 };


                DataTable dt = DbHelper.SelectAll(sb.ToString(), paras);

                // A null table and an empty table both mean the interface is not configured. ID is
                // not copied, so res.Id stays 0, and VAL7 and VAL8 are read only by this method.
                if (dt != null && dt.Rows.Count > 0)
                {
                    res = new InterfaceParam();
                    res.Name = DbUtils.GetString(dt.Rows[0]["NAME"]);
                    res.Url = DbUtils.GetString(dt.Rows[0]["URL"]);
                    res.Appkey = DbUtils.GetString(dt.Rows[0]["APPKEY"]);
                    res.Appsecret = DbUtils.GetString(dt.Rows[0]["APPSECRET"]);

                    res.Val1 = DbUtils.GetString(dt.Rows[0]["VAL1"]);
                    res.Val2 = DbUtils.GetString(dt.Rows[0]["VAL2"]);
                    res.Val3 = DbUtils.GetString(dt.Rows[0]["VAL3"]);
                    res.Val4 = DbUtils.GetString(dt.Rows[0]["VAL4"]);
                    res.Val5 = DbUtils.GetString(dt.Rows[0]["VAL5"]);
                    res.Val6 = DbUtils.GetString(dt.Rows[0]["VAL6"]);
                    
                    res.Val7 = DbUtils.GetString(dt.Rows[0]["VAL7"]);
                    res.Val8 = DbUtils.GetString(dt.Rows[0]["VAL8"]);                    
                }
                else
                {
                    msg = "此接口参数未定义";
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                msg = "查询接口参数异常:" + ex.Message;
                LogHelper.Info(msg + ":" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 获取三方授权Token
        /// </summary>        
        /// <param name="msg"></param>
        /// <returns></returns>
        public static bool GetTokenForDB(string appkey, out InterfaceParam res, out string msg)
        {
            // Loads the POS_INTERFACE row with the fixed ID 13 and the given app key, and puts the
            // cached token into res.Val5 only when it is still fresh; otherwise res.Val5 stays
            // null while the method still returns true.
            msg = string.Empty;
            res = null;
            StringBuilder sb = new StringBuilder();
            try
            {             
                // VAL7 and VAL8 are not selected here, so res.Val7 and res.Val8 stay null.
                sb.Append("select ID,NAME,APPKEY,APPSECRET,URL,VAL1,VAL2,VAL3,VAL4,VAL5,VAL6 from POS_INTERFACE WHERE ID=:ID ");
                sb.Append(" AND APPKEY=:APPKEY ");

                object paras = new { ID = 13, APPKEY = appkey };


                DataTable dt = DbHelper.SelectAll(sb.ToString(), paras);

                if (dt != null && dt.Rows.Count > 0)
                {
                    res = new InterfaceParam();
                    res.Id = DbUtils.GetInt(dt.Rows[0]["ID"]);
                    res.Name = DbUtils.GetString(dt.Rows[0]["NAME"]);
                    res.Url = DbUtils.GetString(dt.Rows[0]["URL"]);
                    res.Appkey = DbUtils.GetString(dt.Rows[0]["APPKEY"]);
                    res.Appsecret = DbUtils.GetString(dt.Rows[0]["APPSECRET"]);

                    res.Val1 = DbUtils.GetString(dt.Rows[0]["VAL1"]);
                    res.Val2 = DbUtils.GetString(dt.Rows[0]["VAL2"]);
                    res.Val3 = DbUtils.GetString(dt.Rows[0]["VAL3"]);
                    res.Val4 = DbUtils.GetString(dt.Rows[0]["VAL4"]);
                    // VAL5 is held in a local until its save time in VAL6 has been checked.
                    string tmpVal5 = DbUtils.GetString(dt.Rows[0]["VAL5"]);
                    
                    res.Val6 = DbUtils.GetString(dt.Rows[0]["VAL6"]);

                    // Uses the same yyyy-MM-dd HH:mm:ss layout that SaveTokenForDB writes into
                    // VAL6.
                    IFormatProvider format = new System.Globalization.DateTimeFormatInfo() { ShortDatePattern = "yyyy-MM-dd HH:mm:ss" };
                    // The token counts as fresh for one hour after it was saved. Example: saved at
                    // 10:00 and read at 10:45, the cutoff is 09:45, the save time is later and the
                    // token is returned; read at 11:05, the cutoff is 10:05 and the token is
                    // dropped.
                    DateTime cutoff = DateTime.Now.AddHours(-1);
                    DateTime saveTime;
                    try
                    {
                        saveTime = Convert.ToDateTime(res.Val6, format);
                    }
                    catch (Exception)
                    {
                        // A VAL6 that cannot be parsed is replaced by the cutoff itself; Compare
                        // then returns 0, which is not greater than 0, so such a token is never
                        // returned.
                        saveTime = cutoff;                        
                    }

                    // An empty VAL5 is never returned, even when its save time is fresh.
                    if (!string.IsNullOrEmpty(tmpVal5) && DateTime.Compare(saveTime, cutoff) > 0)
                    {                        
                        res.Val5 = tmpVal5;
                    }                   
                }
                else
                {
                    msg = "此接口参数未定义";
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Unlike GetInterfaceParam, this error path writes nothing to the log.
                msg = "查询接口参数异常:" + ex.Message;
                return false;
            }

            return true;
        }

        /// <summary>
        /// 保存三方交互Token
        /// </summary>      
        /// <param name="msg"></param>
        /// <returns></returns>
        public static bool SaveTokenForDB(string appkey, string token, out string msg)
        {
            // Writes the token, and the current local time as yyyy-MM-dd HH:mm:ss, into the ID 13
            // row for this app key; GetTokenForDB reads both back.
            msg = string.Empty;
            StringBuilder sb = new StringBuilder();
            try
            {
                sb.Length = 0;
                sb.Append(" update POS_INTERFACE set VAL5=:VAL5,VAL6=:VAL6 ");
                sb.Append(" WHERE ID=:ID AND APPKEY=:APPKEY");

                object paras = new { ID = 13, APPKEY = appkey, VAL5 = token, VAL6 = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") };

                int res = DbHelper.InsertOrUpdateSqlWithTran(sb.ToString(), paras);

                // Any count other than exactly one, such as 0 when no row has this app key,
                // returns false with msg still empty; only an exception fills msg.
                if (res != 1)
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                msg = "接口参数更新异常:" + ex.Message;
                return false;
            }

            return true;
        }
        #endregion

        #region 流水表

        /// <summary>   
        /// 记录交易明细
        /// </summary>
        /// <param name="req"></param>
        /// <param name="res"></param>
        /// <param name="msgInfo"></param>
        /// <returns></returns>
        public static bool SavePaymentDetail1(P_Innner_Request req, R_Innner_Resp res, out MsgInfo msgInfo)
        {
            // Maps the request and response into the pair of objects that
            // CommonProc.SavePayment_o2o takes and returns its result. There is no try block, so
            // an int.Parse failure on a fee throws to the caller.
            msgInfo = null;
            if (string.IsNullOrEmpty(req.SkfsType))
            {
                // An empty payment type defaults to the numeric value of SkfsType.ALVEBEX, and the
                // request object is changed in place.
                req.SkfsType = ((int)SkfsType.ALVEBEX).ToString();
            }

            P_PosO2OPay par = new P_PosO2OPay();
            par.Orderno = req.OrderNo;
            par.PayCode = req.Skfs;
            par.PosId = req.Sktno;
            par.PayType = req.SkfsType;
            par.ReceiptNo = req.Jlbh;
            par.AppType = req.TradeType;
            par.BuyerCode = req.BuyerCode;
            // The "N" format gives 32 hex digits without hyphens.
            par.Guid = Guid.NewGuid().ToString("N");

            // ActTotalFee must be an integer string, because int.Parse throws on null, empty or
            // non-numeric text. Both coupon fees start at 0 and are overwritten below only when
            // the response supplies them.
            R_PosO2OPay parRes = new R_PosO2OPay()
            {
                actTotalFee = int.Parse(res.ActTotalFee),
                transactionId = res.TransactionId,
                outTradeNo = res.OutTradeNo,
                couponFee = 0,  //优免金额（原组合支付总优惠
                couponFee_Shop= 0, //商家优惠总额（原组合支付门店优惠
                outRefundNo= req.RefundNo,
                param1=res.ChannelTradeNo
            };

            if(!string.IsNullOrEmpty(res.CouponFee))
            {
                parRes.couponFee = int.Parse(res.CouponFee);
            }



            if (!string.IsNullOrEmpty(res.CouponFee_Shop))
            {
                parRes.couponFee_Shop = int.Parse(res.CouponFee_Shop);
            }

            // SavePayment_o2o fills msgInfo through ref; on failure it is written to the log
            // together with the order number.
            bool bb = CommonProc.SavePayment_o2o(par, parRes, ref msgInfo);
            if (!bb)
            {
                LogHelper.Info("SavePayment_o2o失败：" + req.OrderNo + ":" + msgInfo);
            }
            return bb;
        }


        /// <summary>
        ///2100记录交易明细
        /// </summary>
        /// <param name="request"></param>
        /// <param name="response"></param>
        /// <param name="msgInfo"></param>
        /// <returns></returns>
        public static bool SavePaymentDetail(P_Innner_Request request, R_Innner_Resp response, out MsgInfo msgInfo)
        {
            // Inserts one ORDER_PAYMENT_DETAIL row with LX 5 for the response unless a matching
            // STATUS 1 row already exists, in which case it returns true without writing. The
            // steps run in order: duplicate check, next line index, insert.
            msgInfo = null;
            StringBuilder sb = new StringBuilder();
            // Maps the upper-cased trade type to JYTYPE: sale and query become 0, cancel becomes
            // 1, refund and refund query become 2, and any other value keeps 0. TradeType is
            // upper-cased before the try, so a null TradeType throws to the caller.
            int jytype = 0;
            string jytypeTmp = request.TradeType.ToUpper();
            switch (jytypeTmp)
            {
                case CommonData.TRADETYPE_SALE:
                    jytype = 0;
                    break;
                case CommonData.TRADETYPE_QUERY:
                    jytype = 0;
                    break;
                case CommonData.TRADETYPE_REFUND:
                    jytype = 2;
                    break;
                case CommonData.TRADETYPE_REFUNDQUERY:
                    jytype = 2;
                    break;
                case CommonData.TRADETYPE_CANCEL:
                    jytype = 1;
                    break;
            }

            try
            {

                int isExist = 0;
                int inx = 1;
                sb.Length = 0;
                sb.Append("select Count(*) SL from ORDER_PAYMENT_DETAIL ");
                sb.Append(" where ORDERNO =:ORDERNO AND STATUS=:STATUS");
                // The transaction id narrows the duplicate check only when it is present; without
                // it, any STATUS 1 row with the same order and JYTYPE counts as a duplicate.
                if (!string.IsNullOrEmpty(response.TransactionId))
                {
                    sb.Append(" AND SHDDH=:SHDDH");
                }
                sb.Append(" AND JYTYPE=:JYTYPE");

                object paras = new
                {
                    ORDERNO = request.OrderNo,
                    STATUS = 1,
                    JYTYPE = jytype,
                    SHDDH = response.TransactionId
                };


                DataTable dt = DbHelper.SelectAll(sb.ToString(), paras);

                if (dt != null && dt.Rows.Count > 0)
                {
                    isExist = DbUtils.GetInt(dt.Rows[0]["SL"]);
                }

                // Returning true here lets a repeated call for the same payment succeed without
                // adding a second row.
                if (isExist > 0)
                {
                    return true;
                }


                sb.Length = 0;
                // The next line index is the order's highest INX plus one, or 1 for an order with
                // no rows. Example: existing INX 1 and 2 give 3. If no row comes back at all, inx
                // keeps its initial 1.
                sb.Append("SELECT (" + DbUtils.GetNvl("NVL(MAX(INX),0)+1") + ") INX FROM ORDER_PAYMENT_DETAIL ");
                sb.Append(" WHERE ORDERNO=:ORDERNO");

                paras = new
                {
                    ORDERNO = request.OrderNo
                };


                dt = DbHelper.SelectAll(sb.ToString(), paras);

                if (dt != null && dt.Rows.Count > 0)
                {
                    inx = DbUtils.GetInt(dt.Rows[0]["INX"]);
                }

                sb.Length = 0;
                sb.Append("insert into ORDER_PAYMENT_DETAIL(ORDERNO,INX,SKFS,SKTNO,JLBH,JYSJ,LX,JYTYPE,SKJE,YHJE,YHJE_SHOP,SHDDH,WBDDH,SCANCODE,STATUS,GUID,PARAM1,PARAM2,CKH,PZH,LSH,CZY)");
                sb.Append("values (:ORDERNO,:INX,:SKFS,:SKTNO,:JLBH,:JYSJ,:LX,:JYTYPE,:SKJE,:YHJE,:YHJE_SHOP,:SHDDH,:WBDDH,:SCANCODE,:STATUS,:GUID,:PARAM1,:PARAM2,:CKH,:PZH,:LSH,:CZY)");

                // LX is fixed at 5, the value GetPaymentDetail filters on by default, and STATUS 1
                // matches the duplicate check above. The fee strings are parsed with int.Parse,
                // with an empty coupon fee counting as 0, and are passed through
                // CommonUtils.MoneyToString. A parse failure is caught below and reported as
                // E1002. PZH and LSH are stored empty.
                paras = new
                {
                    ORDERNO = request.OrderNo,
                    INX = inx,
                    SKFS = request.Skfs,
                    SKTNO = request.Sktno,
                    JLBH = request.Jlbh,
                    JYSJ = DateTime.Now,
                    LX = 5,
                    JYTYPE = jytype,
                    SKJE = CommonUtils.MoneyToString(int.Parse(response.ActTotalFee)),
                    YHJE = CommonUtils.MoneyToString(string.IsNullOrEmpty(response.CouponFee) ? 0 : int.Parse(response.CouponFee)),
                    YHJE_SHOP = CommonUtils.MoneyToString(string.IsNullOrEmpty(response.CouponFee_Shop) ? 0 : int.Parse(response.CouponFee_Shop)),
                    SHDDH = response.TransactionId,
                    WBDDH = response.OutTradeNo,
                    SCANCODE = request.BuyerCode,
                    STATUS = 1,
                    GUID = Guid.NewGuid().ToString("N"),
                    PARAM1 = response.ChannelTradeNo,
                    PARAM2 = response.ChannelTypeName,
                    CKH = response.RetrievalRefNum,
                    PZH = "",
                    LSH = "",
                    CZY = request.Operator1
                };

                int rows = DbHelper.InsertOrUpdateSqlWithTran(sb.ToString(), paras);
                // Any affected-row count other than one is reported as E2001.
                if (rows != 1)
                {
                    msgInfo = ErrorMsg.E2001("SavePaymentDetail1", "保存失败！");
                    return false;
                }
            }
            catch (Exception ex)
            {
                msgInfo = ErrorMsg.E1002("SavePaymentDetail1", "", ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 获取原单支付情况
        /// </summary>
        /// <param name="parm"></param>
        /// <param name="msgInfo"></param>
        /// <returns></returns>
        public static OrderPayitem GetPaymentDetail(OrderPayitem parm, out MsgInfo msgInfo,
            int lx = 5)
        {
            // Returns the first ORDER_PAYMENT_DETAIL row that matches every non-empty field of
            // parm, always restricted to LX = lx, or null when nothing matches. In that case
            // msgInfo stays null; it is set only when an exception is caught.
            msgInfo = null;
            OrderPayitem res = null;
            // status is the ORDERSTATUS value bound below, and it is used only when
            // parm.orderStatus is non-empty.
            int status = 1;

            StringBuilder sb = new StringBuilder();

            try
            {
                sb.Length = 0;
                sb.Append("select SKTNO,JLBH,ORDERNO,GUID,SKJE,YHJE,YHJE_SHOP,SKFS,LX,KH,CKH,LSH,PZH,SHDDH,WBDDH,JYSJ,PARAM1,PARAM2,JYTYPE,ORDERSTATUS,STATUS");
                // The three extra columns are selected only when CheckVersionBig("1.08") is true.
                // The reads further down check dt.Columns.Contains, so the row maps the same way
                // with or without them.
                if (CommonUtils.CheckVersionBig("1.08"))
                {
                    sb.Append(",YJYRQ,YZDH,YXQ");
                }
                sb.Append(" from ORDER_PAYMENT_DETAIL");
                sb.Append(" where LX=:LX");

                // Each non-empty field of parm adds one AND clause; with every field empty, the
                // query returns all rows of type lx.
                if (!string.IsNullOrEmpty(parm.status))
                {
                    sb.Append(" AND STATUS = :STATUS");
                }

                if (!string.IsNullOrEmpty(parm.sktno))
                {
                    sb.Append(" AND SKTNO =:SKTNO ");
                }

                if (!string.IsNullOrEmpty(parm.jlbh))
                {
                    sb.Append(" AND JLBH = :JLBH ");
                }

                if (!string.IsNullOrEmpty(parm.orderNo))
                {
                    sb.Append(" AND ORDERNO =:ORDERNO");
                }

                if (!string.IsNullOrEmpty(parm.pay_code))
                {
                    sb.Append(" AND SKFS=:SKFS");
                }

                if (!string.IsNullOrEmpty(parm.pay_ckh))
                {
                    sb.Append(" AND CKH=:CKH");
                }

                if (!string.IsNullOrEmpty(parm.pay_lsh))
                {
                    sb.Append(" AND LSH=:LSH");
                }

                if (!string.IsNullOrEmpty(parm.pay_pzh))
                {
                    sb.Append(" AND PZH=:PZH");
                }

                if (!string.IsNullOrEmpty(parm.transactionId))
                {
                    sb.Append(" AND SHDDH=:SHDDH");
                }

                if (!string.IsNullOrEmpty(parm.outTradeNo))
                {
                    sb.Append(" AND WBDDH=:WBDDH");
                }

                if (!string.IsNullOrEmpty(parm.jytype))
                {
                    sb.Append(" AND JYTYPE=:JYTYPE");
                }

                if (!string.IsNullOrEmpty(parm.orderStatus))
                {
                    sb.Append(" AND ORDERSTATUS = :ORDERSTATUS");

                    // On failure int.TryParse sets status to 0, so a non-numeric orderStatus
                    // filters on ORDERSTATUS = 0, not 1.
                    int.TryParse(parm.orderStatus, out status);
                }

                // STATUS and JYTYPE are bound as the strings given in parm, while LX and
                // ORDERSTATUS are ints.
                object paras = new
                {
                    ORDERNO = parm.orderNo,
                    SKTNO = parm.sktno,
                    JLBH = parm.jlbh,
                    SKFS = parm.pay_code,
                    LX = lx,
                    ORDERSTATUS = status,
                    CKH = parm.pay_ckh,
                    LSH = parm.pay_lsh,
                    PZH = parm.pay_pzh,
                    SHDDH = parm.transactionId,
                    WBDDH = parm.outTradeNo,
                    JYTYPE = parm.jytype,
                     STATUS=parm.status
                };

                DataTable dt = DbHelper.SelectAll(sb.ToString(), paras);

                // The query has no ORDER BY, so when several rows match, the row read here is
                // whichever one the database returns first.
                if (dt != null && dt.Rows.Count > 0)
                {
                    res = new OrderPayitem();
                    res.sktno = DbUtils.GetString(dt.Rows[0]["SKTNO"]);
                    res.jlbh = DbUtils.GetString(dt.Rows[0]["JLBH"]);
                    res.orderNo = DbUtils.GetString(dt.Rows[0]["ORDERNO"]);
                    res.pay_guid = DbUtils.GetString(dt.Rows[0]["GUID"]);
                    res.pay_amount = DbUtils.GetString(dt.Rows[0]["SKJE"]);

                    res.pay_code = DbUtils.GetString(dt.Rows[0]["SKFS"]);
                    res.type = DbUtils.GetString(dt.Rows[0]["LX"]);
                    // KH fills pay_cardNo, although the insert in SavePaymentDetail does not write
                    // KH.
                    res.pay_cardNo = DbUtils.GetString(dt.Rows[0]["KH"]);
                    res.pay_ckh = DbUtils.GetString(dt.Rows[0]["CKH"]);

                    res.pay_lsh = DbUtils.GetString(dt.Rows[0]["LSH"]);
                    res.pay_pzh = DbUtils.GetString(dt.Rows[0]["PZH"]);
                    res.transactionId = DbUtils.GetString(dt.Rows[0]["SHDDH"]);
                    res.outTradeNo = DbUtils.GetString(dt.Rows[0]["WBDDH"]);

                    // JYSJ is turned into a 14-digit yyyyMMddHHmmss string.
                    res.pay_time = DbUtils.GetDateTime(dt.Rows[0]["JYSJ"]).ToString("yyyyMMddHHmmss");
                    res.param1 = DbUtils.GetString(dt.Rows[0]["PARAM1"]);
                    res.param2 = DbUtils.GetString(dt.Rows[0]["PARAM2"]);
                    res.orderStatus = DbUtils.GetString(dt.Rows[0]["ORDERSTATUS"]);

                    res.status = DbUtils.GetString(dt.Rows[0]["STATUS"]);

                    if (dt.Columns.Contains("YJYRQ"))
                    {
                        res.jyrqOld = DbUtils.GetString(dt.Rows[0]["YJYRQ"]);
                        res.zdhOld = DbUtils.GetString(dt.Rows[0]["YZDH"]);
                    }

                    res.pay_yhje = DbUtils.GetString(dt.Rows[0]["YHJE"]);
                    res.pay_yhje_shop = DbUtils.GetString(dt.Rows[0]["YHJE_SHOP"]);

                    if (dt.Columns.Contains("YXQ"))
                    {
                        res.yxq = DbUtils.GetString(dt.Rows[0]["YXQ"]);
                    }
                }
            }
            catch (Exception ex)
            {
                // res is returned as it stood, so an exception while columns are being copied can
                // hand back a partly filled item together with msgInfo.
                msgInfo = ErrorMsg.E1002("获取原单支付情况！", "", ex);
                return res;
            }

            return res;
        }
        #endregion
    }
}
