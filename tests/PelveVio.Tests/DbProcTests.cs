/*
 * Checks the plug-in's database and helper code against the database that TestDb sets up. It
 * covers interface parameters chosen per till, the token kept in an interface row, payment rows
 * saved and found again, the sorted query-string builder and the channel code map. xUnit builds a
 * new instance for each test, so TestDb.Create in the constructor runs before every test, and each
 * test seeds only the POS_INTERFACE rows it needs.
 */
using System;
using System.Collections.Generic;
using CommonService.PubData;
using PelveVio.Data;
using PelveVio.DBProc;
using PelveVio.InnerData;
using PelveVio.Utils;
using Xunit;

namespace PelveVio.Tests
{
    public class DbProcTests
    {
        public DbProcTests()
        {
            TestDb.Create();
        }

        /// <summary>
        /// Seeds one POS_INTERFACE row with FDBH '-1'. VAL1 names the till that owns the row, and
        /// '-1' marks the row shared by all tills, as the next test shows.
        /// </summary>
        private static void AddInterface(int id, string name, string val1, string appkey = "K")
        {
            TestDb.Exec("insert into POS_INTERFACE(ID,NAME,APPKEY,VAL1,FDBH) values (:ID,:NAME,:APPKEY,:VAL1,'-1')",
                new { ID = id, NAME = name, APPKEY = appkey, VAL1 = val1 });
        }

        [Fact]
        public void GetInterfaceParam_RegisterRowBeforeDefaultRow()
        {
            // Till 001 must get its own row even though the default row was inserted first. Till
            // 002 has no row of its own, so it falls back to the default.
            AddInterface(15, "default", "-1");
            AddInterface(15, "own", "001");

            Assert.True(PosDBProc.GetInterfaceParam(new P_Innner_Request { InterfaceId = "15", Sktno = "001", StoreId = "S01" }, out InterfaceParam own, out _));
            Assert.Equal("own", own.Name);
            Assert.True(PosDBProc.GetInterfaceParam(new P_Innner_Request { InterfaceId = "15", Sktno = "002", StoreId = "S01" }, out InterfaceParam other, out _));
            Assert.Equal("default", other.Name);
        }

        [Fact]
        public void GetInterfaceParam_NoRowAndDefaultId()
        {
            AddInterface(15, "default", "-1");

            // An id with no row gives false, a null result and a fixed message; it does not throw.
            Assert.False(PosDBProc.GetInterfaceParam(new P_Innner_Request { InterfaceId = "16", Sktno = "001" }, out InterfaceParam none, out string msg));
            Assert.Null(none);
            Assert.Equal("此接口参数未定义", msg);

            // With no InterfaceId the lookup uses 15 and writes that id back into the request.
            P_Innner_Request req = new P_Innner_Request { Sktno = "001" };
            Assert.True(PosDBProc.GetInterfaceParam(req, out InterfaceParam res, out _));
            Assert.Equal("default", res.Name);
            Assert.Equal("15", req.InterfaceId);
        }

        [Fact]
        public void Token_SavedThenRead_DroppedAfterOneHour()
        {
            // The token lives in the row whose APPKEY matches: SaveTokenForDB stores it in Val5,
            // and GetTokenForDB reads it back.
            AddInterface(13, "token", "-1", "APPK");

            Assert.True(PosDBProc.SaveTokenForDB("APPK", "TOKEN1", out _));
            Assert.True(PosDBProc.GetTokenForDB("APPK", out InterfaceParam fresh, out _));
            Assert.Equal("TOKEN1", fresh.Val5);

            // Backdating VAL6, the saved time, by 61 minutes makes the read still succeed but
            // return a null Val5, so an expired token reads as absent, not as a failure.
            TestDb.Exec("update POS_INTERFACE set VAL6=:VAL6 where ID=13",
                new { VAL6 = DateTime.Now.AddMinutes(-61).ToString("yyyy-MM-dd HH:mm:ss") });
            Assert.True(PosDBProc.GetTokenForDB("APPK", out InterfaceParam old, out _));
            Assert.Null(old.Val5);

            // An app key with no POS_INTERFACE row cannot take a token.
            Assert.False(PosDBProc.SaveTokenForDB("OTHER", "TOKEN2", out _));
        }

        private static R_Innner_Resp Paid(string transactionId)
        {
            // Amounts go in as fen strings, so 1234 and 100 are read back below as 12.34 and 1.00.
            return new R_Innner_Resp { ActTotalFee = "1234", CouponFee = "100", TransactionId = transactionId, OutTradeNo = "W" + transactionId };
        }

        [Fact]
        public void SavePaymentDetail_FoundAgain_Deduplicated_Numbered()
        {
            P_Innner_Request req = new P_Innner_Request { OrderNo = "O1", TradeType = "sale", Skfs = "88", Sktno = "001", Jlbh = "9" };

            Assert.True(PosDBProc.SavePaymentDetail(req, Paid("T1"), out _));
            OrderPayitem item = PosDBProc.GetPaymentDetail(new OrderPayitem { orderNo = "O1", transactionId = "T1", jytype = "0" }, out MsgInfo msg);
            Assert.Null(msg);
            Assert.Equal("12.34", item.pay_amount);
            Assert.Equal("1.00", item.pay_yhje);
            Assert.Equal("WT1", item.outTradeNo);
            // pay_time is 14 characters and starts with today's yyyyMMdd, so the time is kept
            // without separators.
            Assert.Equal(DateTime.Now.ToString("yyyyMMdd"), item.pay_time.Substring(0, 8));
            Assert.Equal(14, item.pay_time.Length);

            // Saving the same TransactionId again still leaves one row. The next distinct id, T2,
            // then gets INX 2, so the order's payments are numbered from 1.
            Assert.True(PosDBProc.SavePaymentDetail(req, Paid("T1"), out _));
            Assert.Equal(1L, TestDb.Scalar("select count(*) from ORDER_PAYMENT_DETAIL"));

            Assert.True(PosDBProc.SavePaymentDetail(req, Paid("T2"), out _));
            Assert.Equal(2L, TestDb.Scalar("select INX from ORDER_PAYMENT_DETAIL where SHDDH='T2'"));

            // Empty coupon amounts are stored as 0.00.
            Assert.True(PosDBProc.SavePaymentDetail(req, new R_Innner_Resp { ActTotalFee = "500", CouponFee = "", CouponFee_Shop = "", TransactionId = "T4" }, out _));
            Assert.Equal("0.00", TestDb.Scalar("select YHJE from ORDER_PAYMENT_DETAIL where SHDDH='T4'"));
        }

        [Fact]
        public void SavePaymentDetail1_FoundAgain()
        {
            P_Innner_Request req = new P_Innner_Request { OrderNo = "O2", TradeType = "SALE", Skfs = "88", Sktno = "001", Jlbh = "9" };

            Assert.True(PosDBProc.SavePaymentDetail1(req, Paid("T3"), out _));
            // Rows saved by SavePaymentDetail1 are found here by order, payment code and status 1
            // instead of by transaction id.
            OrderPayitem item = PosDBProc.GetPaymentDetail(new OrderPayitem { orderNo = "O2", pay_code = "88", status = "1" }, out _);
            Assert.Equal("12.34", item.pay_amount);
            Assert.Equal("T3", item.transactionId);
            Assert.Equal("001", item.sktno);
        }

        [Fact]
        public void CreateLinkString_KeyOrderWithoutTrailingAmpersand()
        {
            // Pairs come out in key order, joined by &, with nothing after the last pair.
            Assert.Equal("a=1&b=2", WebUtils.CreateLinkString(new SortedDictionary<string, string> { { "b", "2" }, { "a", "1" } }));
            Assert.Equal("", WebUtils.CreateLinkString(new SortedDictionary<string, string>()));
        }

        [Theory]
        [InlineData(ChannelType.CT_BANK, "BANK")]
        [InlineData(ChannelType.CT_WX, "WECHAT")]
        [InlineData(ChannelType.CT_ZFB, "ALIPAY")]
        [InlineData(ChannelType.CT_OTHERS, "OTHER")]
        [InlineData(ChannelType.CT_YLEWM, "")]
        public void GetChannelType(ChannelType type, string code)
        {
            Assert.Equal(code, CommonData.GetChannelType(type));
        }
    }
}
