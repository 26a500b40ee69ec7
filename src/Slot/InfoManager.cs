/*
 * Builds two parallel multi-line texts: the names of the won combination types and their counts.
 * There is one line for each nonzero entry, in the order single 21, double 21, five cards,
 * scatters. The scatter count comes from GameSettings.wonScatters rather than from WonData. For
 * example, Single21 = 2 and Five = 1 give "21x\n5 Cards x" and "2\n1".
 */
using UnityEngine;
using UnityEngine.UI;

namespace Slot
{
    public class InfoManager : MonoBehaviour
    {
        [SerializeField]
        private Text combinationText;
        [SerializeField]
        private Text digitalText;


        public void SetTextInfo(WonData data)
        {
            string str = string.Empty;
            string strDigit = string.Empty;

            if (data.Single21.Equals(0) == false)
            {
                str = Concate(str, "21x");
                strDigit = Concate(strDigit, data.Single21.ToString());
            }

            if (data.Double21.Equals(0) == false)
            {
                str = Concate(str, "Double 21x");
                strDigit = Concate(strDigit, data.Double21.ToString());
            }

            if (data.Five.Equals(0) == false)
            {
                str = Concate(str, "5 Cards x");
                strDigit = Concate(strDigit, data.Five.ToString());
            }

            if (GameSettings.Instance.wonScatters.Equals(0) == false)
            {
                str = Concate(str, "Scatters x");
                strDigit = Concate(strDigit, GameSettings.Instance.wonScatters.ToString());
            }

            combinationText.text = str;
            digitalText.text = strDigit;
        }

        private string Concate(string source, string concate)
        {
            // A newline is inserted only between entries, so the first entry has no leading break.
            if (source.Equals(string.Empty))
            {
                return concate;
            }
            else
            {
                return source + "\n" + concate;
            }
        }
    }
}
