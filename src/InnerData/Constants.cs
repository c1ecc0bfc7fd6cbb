/*
 * Enums with fixed integer values for channel kinds, each carrying a Description string, and for
 * trade outcomes.
 */
using System.ComponentModel;

namespace PelveVio.InnerData
{
    public enum ChannelType
    {
        [Description("WECHAT")]
        CT_WX = 1,

        [Description("ALIPAY")]
        CT_ZFB = 2,

        [Description("YLEWM")]
        CT_YLEWM = 3,

        [Description("BANK")]
        CT_BANK = 4,

        [Description("OTHER")]
        CT_OTHERS = 5,
    }

    public enum TradeStatus
    {
        /// <summary>
        /// Zero is the enum's default, so an unset TradeStatus reads as failed.
        /// </summary>
        TS_FAILED = 0,
        TS_SUCCESS = 1,
        TS_NEEDQUERY = 2,
        TS_UNKNOWN = 3,
    }
}
