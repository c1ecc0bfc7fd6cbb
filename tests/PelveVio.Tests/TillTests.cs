/*
 * Runs each till operation end to end. Every test gets a fresh database, a platform server on its
 * own loopback port and an interface row 15 pointing at it. It then calls a PosProc method by
 * reflection and checks the result object, the MsgInfo and the rows in POS_INTERFACE_INFO. A
 * successful call returns true with a null message. Invalid input yields code 2001 and writes no
 * audit rows, while platform or setting failures yield 2002. Single settings are changed through
 * Setting before the call.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using CommonService.PubData;
using CommonService.Utils.Db;
using Newtonsoft.Json.Linq;
using PelveVio.Data;
using PelveVio.Proc;
using Platform;
using Xunit;

namespace PelveVio.Tests
{
    /// <summary>
    /// The till operations as the host calls them: a JObject request to PosProc, against the
    /// platform stand-in started on a free loopback port, with interface 15 pointing at it.
    /// </summary>
    public class TillTests : IDisposable
    {
        /// <summary>
        /// Started in the constructor and stopped in Dispose; xUnit builds a new instance per test,
        /// so each test talks to its own server.
        /// </summary>
        private readonly PlatformServer platform;

        public TillTests()
        {
            // Recreating the database first clears rows from earlier tests, so audit-row positions
            // below start at zero.
            TestDb.Create();
            string url = "http://127.0.0.1:" + FreePort() + "/";
            platform = PlatformServer.Start(url, Path.Combine(AppContext.BaseDirectory, "data.json"));
            // VAL4 of 1 turns on the audit rows that several tests read. APPSECRET must match what
            // the server expects, or calls fail with a signature error, as PlatformFailure_2002
            // shows.
            TestDb.Exec("insert into POS_INTERFACE(ID,NAME,APPKEY,APPSECRET,URL,VAL1,VAL2,VAL4,FDBH) values (15,'会员平台','demo-appkey','demo-secret',:URL,'-1','10001','1','-1')",
                new { URL = url });
        }

        public void Dispose()
        {
            platform.Stop();
        }

        private static int FreePort()
        {
            // Port 0 lets the OS choose an unused port, which is read and released; it is only
            // known free at that moment.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private static void Setting(string column, string value)
        {
            // There is no where clause, so every row changes, and here that is only interface 15.
            // The column name goes into the SQL text, while the value is bound as :VALUE.
            TestDb.Exec("update POS_INTERFACE set " + column + "=:VALUE", new { VALUE = value });
        }

        /// <summary>
        /// Calls a PosProc operation by name, as the host does, with the request as a JObject.
        /// </summary>
        private static bool Call(string operation, string json, out object res, out MsgInfo msg)
        {
            // Out parameters come back through the args array: slots 1 and 2 start null and are
            // read after Invoke. JToken.Parse accepts the single-quoted JSON used here, and for
            // 'not an object' it yields a string value that the operation must reject.
            object[] args = { JToken.Parse(json), null, null };
            // Lookup is by name only, so an overloaded operation would make GetMethod throw; the
            // cast assumes a bool return.
            bool ok = (bool)typeof(PosProc).GetMethod(operation, BindingFlags.Public | BindingFlags.Static).Invoke(null, args);
            res = args[1];
            msg = (MsgInfo)args[2];
            return ok;
        }

        private static T Ok<T>(string operation, string json)
        {
            // The message text is shown as the assertion message when the call fails.
            Assert.True(Call(operation, json, out object res, out MsgInfo msg), msg?.ToString());
            Assert.Null(msg);
            // IsType demands the exact type, not a subclass.
            return Assert.IsType<T>(res);
        }

        private static DataTable AuditRows()
        {
            // Rowid order is insert order here, so row 0 holds the outgoing request and row 1 the
            // returned response.
            return DbHelper.SelectAll("select STATUS,UUID,REQUEST,RESPONSE from POS_INTERFACE_INFO order by rowid", null);
        }

        [Fact]
        public void QueryMember_ByMobile()
        {
            QueryMember_Res member = Ok<QueryMember_Res>("QueryMember", "{'storeId':'S01','sktno':'001','Mobile':'13800000001'}");
            Assert.Equal("张三", member.NickName);
            Assert.Equal("C0001", member.MallCardNo);
            Assert.Equal("100", member.Score);
        }

        [Fact]
        public void QueryCoupon_ByCardNo_UsableCoupons()
        {
            QueryVoucher_Res coupons = Ok<QueryVoucher_Res>("QueryCoupon", "{'storeId':'S01','sktno':'001','MallCardNo':'C0001'}");
            Assert.Equal(2, coupons.Count);
            Assert.Equal(new[] { "V1001", "V1002" }, coupons.CouponInfoList.Select(c => c.VCode));
        }

        [Fact]
        public void UseCheckCoupon_V2_UsableCode()
        {
            UseVoucherCheck_Res coupon = Ok<UseVoucherCheck_Res>("UseCheckCoupon_V2", "{'storeId':'S01','sktno':'001','VCode':'V1001'}");
            Assert.Equal("R01", coupon.CouponRuleNo);
            Assert.Equal(new DateTime(2099, 12, 31, 23, 59, 59), coupon.OverdueTime);
        }

        [Fact]
        public void UseCoupon_V2_TwoCodes()
        {
            UseVoucher_V2_Res used = Ok<UseVoucher_V2_Res>("UseCoupon_V2",
                "{'storeId':'S01','sktno':'001','orderNo':'D1','TradeSerialNo':'T1','UseInfoList':[{'VCode':'V1001'},{'VCode':'V1002'}]}");
            Assert.Equal("001", used.POSID);
            Assert.Equal("T1", used.TradeSerialNo);
            Assert.Equal(3, used.Verification);
            Assert.Equal(new[] { "V1001", "V1002" }, used.UseInfoList.Select(u => u.VCode));
            Assert.All(used.UseInfoList, u => Assert.Equal("0", u.Code));
        }

        [Fact]
        public void CancelCoupon_V2_UsedCode()
        {
            CancelVoucher2_Res cancelled = Ok<CancelVoucher2_Res>("CancelCoupon_V2",
                "{'storeId':'S01','sktno':'001','CouponInfoList':[{'VCode':'V1003','TraceID':'T1'},{'VCode':'V1001','TraceID':'T1'}]}");
            // Results keep request order: only V1003 cancels, since V1001 was not redeemed in this
            // test.
            Assert.Equal(new[] { true, false }, cancelled.CouponInfoList.Select(c => c.IsSuccess));
            Assert.Equal("T1", cancelled.CouponInfoList[0].TraceID);
        }

        [Fact]
        public void Inform_V2_ReportsSale()
        {
            Assert.True(Call("Inform_V2", "{'storeId':'S01','sktno':'001','TransID':'S1','TradeTime':'2026-12-13 10:00:00','PayAmount':88.5}", out object res, out MsgInfo msg));
            Assert.Null(msg);
            Assert.Null(res);
            DataTable rows = AuditRows();
            // Rows 0 and 1 are the request and the response of the one call; the trade time is
            // forwarded as sent.
            Assert.Contains("\"TradeTime\":\"2026-12-13 10:00:00\"", (string)rows.Rows[0]["REQUEST"]);
            Assert.Contains("\"Data\":{\"TransID\":\"S1\"}", (string)rows.Rows[1]["RESPONSE"]);
        }

        [Fact]
        public void AddCent_ByMobile()
        {
            AddCent_Res added = Ok<AddCent_Res>("AddCent", "{'storeId':'S01','sktno':'001','TransID':'A1','Mobile':'13800000001','PayAmount':128.8}");
            // The member starts at 100 points, as QueryMember_ByMobile shows. 128.8 earns 128, so
            // the balance becomes 100 + 128 = 228.
            Assert.Equal("128", added.Score);
            Assert.Equal("228", added.CurScore);
        }

        [Fact]
        public void Return_GivesBackEarnedPointsAndNoMore()
        {
            Ok<AddCent_Res>("AddCent", "{'storeId':'S01','sktno':'001','TransID':'A1','MallCardNo':'C0001','PayAmount':128.8}");

            // Returns take back at most the 128 points A1 earned. The first gives 50, the second
            // only the remaining 78 though 200 is asked, and the third 0, so the balance ends at
            // the starting 100.
            Assert.Equal(50, Ok<Return_Res>("Return", "{'storeId':'S01','sktno':'001','ReturnTradeID':'A1','ReturnAmount':50}").ReturnScore);
            Assert.Equal(78, Ok<Return_Res>("Return", "{'storeId':'S01','sktno':'001','ReturnTradeID':'A1','ReturnAmount':200}").ReturnScore);
            Assert.Equal(0, Ok<Return_Res>("Return", "{'storeId':'S01','sktno':'001','ReturnTradeID':'A1','ReturnAmount':200}").ReturnScore);
            Assert.Equal("100", Ok<QueryMember_Res>("QueryMember", "{'storeId':'S01','sktno':'001','Mobile':'13800000001'}").Score);
        }

        [Theory]
        [InlineData("QueryMember", "{'storeId':'S01','sktno':'001','Mobile':''}", "入参无效")]
        [InlineData("QueryCoupon", "{'storeId':'S01','sktno':'001'}", "入参无效失败")]
        [InlineData("UseCheckCoupon_V2", "{'storeId':'S01','sktno':'001'}", "入参无效失败")]
        [InlineData("UseCoupon_V2", "{'storeId':'S01','sktno':'001','UseInfoList':[]}", "入参无效失败")]
        [InlineData("CancelCoupon_V2", "{'storeId':'S01','sktno':'001'}", "入参无效失败")]
        [InlineData("Inform_V2", "{'storeId':'S01','sktno':'001','PayAmount':1}", "入参[TransID]无效")]
        [InlineData("Inform_V2", "{'storeId':'S01','sktno':'001','TransID':'S1','PayAmount':0}", "入参[PayAmount]无效")]
        [InlineData("Return", "{'storeId':'S01','sktno':'001','ReturnAmount':1}", "入参[ReturnTradeID]无效")]
        [InlineData("AddCent", "{'storeId':'S01','sktno':'001','PayAmount':1}", "入参[Mobile]和[MallCardNo]无效")]
        [InlineData("AddCent", "'not an object'", "请求参数转换失败！")]
        public void MissingRequiredField_2001(string operation, string json, string message)
        {
            Assert.False(Call(operation, json, out object res, out MsgInfo msg));
            Assert.Null(res);
            Assert.Equal("2001", msg.Code);
            Assert.Equal(message, msg.Message);
            // Validation fails before any platform call, so no audit row is written.
            Assert.Empty(AuditRows().Rows);
        }

        [Fact]
        public void ShopIds_FromSettings_InAuditedBody_OneSentAndOneReturnedRow()
        {
            // VAL5 becomes the numeric McShopID and VAL6 the CrmShopID in the outgoing body.
            Setting("VAL5", "123");
            Setting("VAL6", "CRM9");

            // The request's McShopID of 0 is replaced by the setting's 123.
            Ok<QueryMember_Res>("QueryMember", "{'storeId':'S01','sktno':'001','Mobile':'13800000001','McShopID':0}");
            DataTable rows = AuditRows();
            Assert.Equal(2, rows.Rows.Count);
            // STATUS -1 marks the sent row and 1 the returned row; the shared UUID pairs them.
            Assert.Equal(-1L, rows.Rows[0]["STATUS"]);
            Assert.Equal(1L, rows.Rows[1]["STATUS"]);
            Assert.Equal(rows.Rows[0]["UUID"], rows.Rows[1]["UUID"]);
            Assert.Contains("\"McShopID\":123", (string)rows.Rows[0]["REQUEST"]);
            Assert.Contains("\"CrmShopID\":\"CRM9\"", (string)rows.Rows[0]["REQUEST"]);
            // The till's storeId is not forwarded to the platform.
            Assert.DoesNotContain("storeId", (string)rows.Rows[0]["REQUEST"]);
            Assert.Contains("张三", (string)rows.Rows[1]["RESPONSE"]);
        }

        [Fact]
        public void NoAuditRowsUnlessVal4Is1()
        {
            Setting("VAL4", "0");

            Ok<QueryMember_Res>("QueryMember", "{'storeId':'S01','sktno':'001','Mobile':'13800000001'}");
            Assert.Empty(AuditRows().Rows);
        }

        [Fact]
        public void ShopIdSettingNotANumber_2002()
        {
            // VAL5 must parse as a number, so 12a makes AddCent fail with 2002 under its own
            // message prefix.
            Setting("VAL5", "12a");

            Assert.False(Call("AddCent", "{'storeId':'S01','sktno':'001','TransID':'A1','Mobile':'13800000001','PayAmount':10}", out object res, out MsgInfo msg));
            Assert.Null(res);
            Assert.Equal("2002", msg.Code);
            Assert.StartsWith("增加消费积分接口处理异常!", msg.Message);
        }

        [Theory]
        [InlineData("APPSECRET", "wrong", "13800000001", "101应用或签名无效")]
        [InlineData("VAL2", "10001", "13900000000", "102会员不存在")]
        [InlineData("URL", "closed", "13800000001", "调用失败!")]
        public void PlatformFailure_2002(string column, string value, string mobile, string message)
        {
            // The closed marker becomes a freshly probed port that nothing listens on. Setting
            // VAL2 to 10001 keeps its value, so that case fails only because of the unknown
            // mobile.
            Setting(column, value == "closed" ? "http://127.0.0.1:" + FreePort() + "/" : value);

            Assert.False(Call("QueryMember", "{'storeId':'S01','sktno':'001','Mobile':'" + mobile + "'}", out object res, out MsgInfo msg));
            Assert.Null(res);
            Assert.Equal("2002", msg.Code);
            Assert.StartsWith(message, msg.Message);
        }

        [Theory]
        [InlineData("V1004", "13800000001", "C0002", "V1004")]
        [InlineData("", "13800000001", "C0002", "V1001,V1002")]
        [InlineData("", "", "C0002", "")]
        public void QueryCoupon_CodeBeforeMobileBeforeCardNo(string vcode, string mobile, string cardNo, string found)
        {
            // C0002 is sent in every case and has no coupons, so an empty list shows the card
            // number was the only key left.
            QueryVoucher_Res coupons = Ok<QueryVoucher_Res>("QueryCoupon",
                "{'storeId':'S01','sktno':'001','VCode':'" + vcode + "','Mobile':'" + mobile + "','MallCardNo':'" + cardNo + "'}");
            Assert.Equal(found, string.Join(",", coupons.CouponInfoList.Select(c => c.VCode)));
        }

        [Fact]
        public void RedeemedCode_FailsCheck_UntilCancelled()
        {
            const string check = "{'storeId':'S01','sktno':'001','VCode':'V1001'}";
            // Redeeming V1001 on this test's server makes the later check fail until the cancel
            // puts it back.
            Ok<UseVoucher_V2_Res>("UseCoupon_V2", "{'storeId':'S01','sktno':'001','UseInfoList':[{'VCode':'V1001'}]}");

            Assert.False(Call("UseCheckCoupon_V2", check, out _, out MsgInfo msg));
            Assert.Equal("2002", msg.Code);
            Assert.Contains("券已使用", msg.Message);

            Ok<CancelVoucher2_Res>("CancelCoupon_V2", "{'storeId':'S01','sktno':'001','CouponInfoList':[{'VCode':'V1001','TraceID':'T1'}]}");
            Assert.Equal("V1001", Ok<UseVoucherCheck_Res>("UseCheckCoupon_V2", check).VCode);
        }

        [Theory]
        [InlineData("13800000001", "", "ByMobile", "MallCardNo")]
        [InlineData("", "C0001", "ByMallCardNo", "Mobile")]
        public void AddCent_SendsOnlyTheMemberKeyUsed(string mobile, string cardNo, string path, string leftOut)
        {
            AddCent_Res added = Ok<AddCent_Res>("AddCent",
                "{'storeId':'S01','sktno':'001','TransID':'A1','Mobile':'" + mobile + "','MallCardNo':'" + cardNo + "','PayAmount':10}");
            // 10 earns 10 points on the starting 100.
            Assert.Equal("110", added.CurScore);
            string request = (string)AuditRows().Rows[0]["REQUEST"];
            Assert.Contains(path, request);
            // The quoted key must be absent, not merely empty, in the audited request.
            Assert.DoesNotContain("\"" + leftOut + "\"", request);
        }
    }
}
