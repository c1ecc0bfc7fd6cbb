/*
 * Holds three string values, Score, CurScore and OperateTime, with no logic.
 */
using CommonService.Utils.Common;

namespace PelveVio.Data
{
    public class AddCent_Res
    {
        public string Score;
        public string CurScore;
        public string OperateTime;
    }

}
