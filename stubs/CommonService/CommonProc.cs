// Stand-in for the POS middleware's shared library (CommonService): saving an O2O payment row.
using System;
using CommonService.PubData;
using CommonService.Utils.Common;
using CommonService.Utils.Db;

namespace CommonService.CommonProc
{
    public class CommonProc
    {
        /// <summary>
        /// 记录一条O2O支付明细（LX 5，STATUS 1，金额由分转元），INX 按订单递增
        /// </summary>
        public static bool SavePayment_o2o(P_PosO2OPay par, R_PosO2OPay res, ref MsgInfo msgInfo)
        {
            string sql = "insert into ORDER_PAYMENT_DETAIL(ORDERNO,INX,SKFS,SKTNO,JLBH,JYSJ,LX,JYTYPE,SKJE,YHJE,YHJE_SHOP,SHDDH,WBDDH,SCANCODE,STATUS,GUID,PARAM1)"
                + " select :ORDERNO,IFNULL(MAX(INX),0)+1,:SKFS,:SKTNO,:JLBH,:JYSJ,5,:JYTYPE,:SKJE,:YHJE,:YHJE_SHOP,:SHDDH,:WBDDH,:SCANCODE,1,:GUID,:PARAM1"
                + " from ORDER_PAYMENT_DETAIL where ORDERNO=:ORDERNO";
            try
            {
                int rows = DbHelper.InsertOrUpdateSqlWithTran(sql, new
                {
                    ORDERNO = par.Orderno,
                    SKFS = par.PayCode,
                    SKTNO = par.PosId,
                    JLBH = par.ReceiptNo,
                    JYSJ = DateTime.Now,
                    JYTYPE = par.AppType == "REFUND" ? 2 : par.AppType == "CANCEL" ? 1 : 0,
                    SKJE = CommonUtils.MoneyToString(res.actTotalFee),
                    YHJE = CommonUtils.MoneyToString(res.couponFee),
                    YHJE_SHOP = CommonUtils.MoneyToString(res.couponFee_Shop),
                    SHDDH = res.transactionId,
                    WBDDH = res.outTradeNo,
                    SCANCODE = par.BuyerCode,
                    GUID = par.Guid,
                    PARAM1 = res.param1
                });
                if (rows != 1)
                {
                    msgInfo = ErrorMsg.E2001("SavePayment_o2o", "保存失败！");
                    return false;
                }
            }
            catch (Exception ex)
            {
                msgInfo = ErrorMsg.E1002("SavePayment_o2o", "", ex);
                return false;
            }
            return true;
        }
    }
}
