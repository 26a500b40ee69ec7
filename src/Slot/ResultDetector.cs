/*
 * Turns the combinations found on a spin into a win amount. Analizator tallies the combinations by
 * type into a WonData. PayOut looks each tally up in its payout table in GameSettings and scales
 * the sum by the bet. The presenter calls Analizator first and passes its result to PayOut.
 */
using System.Collections.Generic;

namespace Slot
{
    public class ResultDetector {
        public ResultDetector() {
        }

        /// <summary>
        /// Counts each CombData by its Type. Entries of type None fall through the switch
        /// uncounted, so an empty list gives a WonData of all zeros.
        /// </summary>
        public WonData Analizator(List<CombData> combData) {
            int countSingle21 = 0;
            int countDouble21 = 0;
            int countFive = 0;
            int countScatter = 0;
            foreach (CombData item in combData) {
                switch(item.Type) {
                    case CombData.CombType.Single21: {
                        countSingle21++;
                        break;
                    }
                    case CombData.CombType.Double21: {
                        countDouble21++;
                        break;
                    }
                    case CombData.CombType.Five: {
                        countFive++;
                        break;
                    }
                    case CombData.CombType.Scatter: {
                        countScatter++;
                        break;
                    }
                }
            }
            return new WonData(countSingle21, countDouble21, countFive, countScatter);
        }

        public float PayOut(WonData wonData, int bet) {
            float single21Payout = 0;
            float double21Payout = 0;
            float fivePayout = 0;
            float scatterPayout = 0;
            if (wonData.Single21 > 0) {
                // A count of n reads entry n - 1 of the table, and counts past the table's end use
                // its last entry: with a three-entry table, five Single21 lines read index 2. The
                // same rule holds for the Double21 and Five tables, and a table must not be empty
                // once its count is above zero.
                int index = wonData.Single21 > GameSettings.Instance.payoutForSingle.Length ? GameSettings.Instance.payoutForSingle.Length - 1: wonData.Single21 - 1;
                single21Payout = GameSettings.Instance.payoutForSingle[index];
            }
            if (wonData.Double21 > 0) {
                int index = wonData.Double21 > GameSettings.Instance.payoutForDouble.Length ? GameSettings.Instance.payoutForDouble.Length - 1 : wonData.Double21 - 1;
                double21Payout = GameSettings.Instance.payoutForDouble[index];
            }
            if (wonData.Five > 0) {
                int index = wonData.Five > GameSettings.Instance.payoutForFive.Length ? GameSettings.Instance.payoutForFive.Length - 1 : wonData.Five - 1;
                fivePayout = GameSettings.Instance.payoutForFive[index];
            }
            if (wonData.Scatter.Equals(4)) {
                scatterPayout = GameSettings.Instance.freeGameForScatters[0] * bet;
            }
            if (wonData.Scatter.Equals(5)) {
                scatterPayout = GameSettings.Instance.freeGameForScatters[1] * bet;
            }
            float gemeralPayout = (single21Payout + double21Payout + fivePayout) * bet;
            return gemeralPayout;
        }
    }
}
