/*
 * Carries the refund result as a single double, ReturnScore, with no logic.
 */
namespace PelveVio.Data
{   
    public class Return_Res
    {
        /// <summary>
        /// 实际返还积分。
        /// </summary>
        public double ReturnScore;
    }
}
