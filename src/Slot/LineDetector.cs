/*
 * Finds winning combinations in a reel matrix using a blackjack-style rule. Pay lines arrive as
 * digit strings, where each digit is the row the line crosses on one reel. For each line,
 * Analizator first checks for a Five: every reel's card together makes 21, or 11 with an ace.
 * Otherwise it looks for one or two runs of consecutive nonzero cards totalling 21. Finally it
 * counts scatters, cells with value 0, anywhere in the matrix. Each result is a CombData whose
 * per-reel positions hold a row, -1 for an unused reel, or the row plus doubleMarker for a cell in
 * the second 21.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Slot
{
    public class LineDetector
    {
        /// <summary>
        /// Holds one int array per pay line, with one row index per reel.
        /// </summary>
        private List<int[]> contex;

        public List<int[]> Contex
        {
            get { return contex; }
        }

        /// <summary>
        /// This equals the number of parsed lines, so valid line indices run from 0 to Count - 1.
        /// </summary>
        private int count; // max contex index

        public int Count
        {
            get { return count; }
        }

        public LineDetector(string[] contextStr)
        {
            contex = ParseContext(contextStr);
            count = contex.Count;
        }

        /// <summary>
        /// For example, row 2 in a second 21 is stored as 102, and CombManager subtracts the marker
        /// again when colouring.
        /// </summary>
        public static int doubleMarker = 100; // Defines the limit of the elements to determine double lines. This is using when you are chosing a line of 2 variants of 21. 

        private List<int[]> ParseContext(string[] contextStr)
        {
            List<int[]> contex = new List<int[]>();

            // parse each string into an int array
            for (int i = 0, lenI = contextStr.Length; i < lenI; i++)
            {
                var str = contextStr[i]; // string for parsing 
                var len = str.Length; // length string 
                var arr = new int[len]; // out data, int for one string
                for (int j = 0; j < len; j++) // parsing each symbol in string
                {
                    // Each character is one row digit, so rows are limited to 0 through 9; for
                    // example, "12210" becomes {1,2,2,1,0}. A non-digit character makes int.Parse
                    // throw.
                    arr[j] = int.Parse(str[j].ToString());
                }
                contex.Add(arr);
            }

            return contex;
        }

        // main function of algorithm
        // detect complateness in contex line 
        // 1.1 if find 21 => isWon = True, add Line to ArrangeLine 
        // 1.2 find first arrangement of 21
        // 1.3 find second arrangement of 21
        // detect firs arrangement 21. 
        public List<CombData> Analizator(Matrix matrix)
        {
            List<CombData> combs = new List<CombData>();
            for (int i = 0; i < Count; i++)
            {
                // Each pay line yields at most one combination.
                var tmp = FindCombitation(matrix, i);
                if (tmp.Type.Equals(CombData.CombType.None) == false)
                {
                    combs.Add(tmp);
                }
            }

            // The scatter result, if any, always comes after the line combinations.
            CombData scat = FindScatter(matrix);
            if (scat.Type.Equals(CombData.CombType.Scatter))
            {
                combs.Add(scat);
            }

            return combs;
        }

        // comparison one line from the contex to the matrix values.
        private CombData FindCombitation(Matrix matrix, int contexIndex)
        {
            int reel = matrix.Reel;
            int[] dataToAnalize = new int[reel];
            for (int reelIndex = 0; reelIndex < reel; reelIndex++)
            {
                // Data is indexed [reel, row], and each line needs at least one digit per reel.
                int rowIndex = contex[contexIndex][reelIndex];
                dataToAnalize[reelIndex] = matrix.Data[reelIndex, rowIndex];
            }

            int[] line = contex[contexIndex];

            // Five is tested first, so a line whose cards make 21 all together is reported only as
            // Five, with the line itself as its positions.
            if (IsFindFive(dataToAnalize) == true)
            {
                return new CombData(CombData.CombType.Five, line, line);
            }

            CombData comb = Find21Combs(dataToAnalize, line);
            return new CombData(comb.Type, comb.Position, line);

        }

        // first/second arrangement
        private CombData Find21Combs(int[] dataToAnalize, int[] line)
        {
            int wonCount = 0;
            int reel = dataToAnalize.Length;
            int[] indecies = new int[reel];

            for (int i = 0; i < reel; i++)
            {
                indecies[i] = -1;
            }

            int sum = 0;
            bool isAce = false;

            List<int> wonList = new List<int>();

            for (int i = 0; i < reel; i++)
            {
                int value = dataToAnalize[i];
                // Cards above 10 count as 10, as picture cards do in blackjack.
                if (value > 10)
                {
                    value = 10;
                }

                // A zero cell is a scatter and breaks the run, so the sum, the ace flag and the
                // collected reels all start over.
                if (value.Equals(0)) // 0 - zerro
                {
                    sum = 0;
                    isAce = false;
                    wonList.Clear();
                }
                else
                {
                    sum += value;
                    wonList.Add(i);
                    if (value.Equals(1)) // 1 - ace
                    {
                        isAce = true;
                    }
                    // As an example, cards 5, 6, 10 give sums of 5, 11 and 21, which wins on reels
                    // 0 to 2. Cards 10, 1 give 11 with an ace, which also counts. A run that
                    // passes 21 keeps adding until a zero resets it.
                    if (sum.Equals(21) || ((sum.Equals(11) && isAce))) // 21 or 11 (10 points and ace)
                    {
                        wonCount++;

                        sum = 0;

                        foreach (var item in wonList)
                        {
                            // The first win stores plain rows and the second adds doubleMarker, so
                            // the two wins can be told apart later.
                            indecies[item] = (wonCount.Equals(1)) ? line[item] : line[item] + doubleMarker;
                        }

                        isAce = false;

                        wonList.Clear();
                    }

                }
            }

            CombData.CombType type;

            switch (wonCount)
            {
                case 0:
                    type = CombData.CombType.None;
                    break;
                case 1:
                    type = CombData.CombType.Single21;
                    break;
                case 2:
                    type = CombData.CombType.Double21;
                    break;

                default:
                    // Each 21 needs at least two cards, since one card is worth at most 10, so
                    // five reels can produce at most two wins.
                    throw new UnityException("Find arrange 21 combination error");
            }

            return new CombData(type, indecies, null);
        }


        private bool IsFindFive(int[] dataToAnalize)
        {
            int reel = dataToAnalize.Length;
            int sum = 0;
            bool isAce = false;

            for (int i = 0; i < reel; i++)
            {
                int value = dataToAnalize[i];
                if (value > 10)
                {
                    value = 10;
                }
                if (value.Equals(0)) // 0 - zerro
                {
                    return false;
                }

                if (value.Equals(1)) // 1 - ace
                {
                    isAce = true;
                }

                sum += value;
            }

            // An ace counts as 11 only when the total is exactly 11, making 1 + 10 act as 21.
            if (sum.Equals(21) || ((sum.Equals(11) && isAce)))
            {
                return true;
            }
           
            return false;
        }

        private CombData FindScatter(Matrix matrix)
        {
            int wonCount = 0;
            int reel = matrix.Reel;
            int row = matrix.Row;

            int[] indecies = new int[reel];

            for (int i = 0; i < reel; i++)
            {
                indecies[i] = -1;
            }

            // Every zero cell in the matrix is counted. A reel with several scatters keeps only
            // the position of its last, highest-row scatter but adds to the count once per
            // scatter.
            for (int y = 0; y < row; y++)
            {
                for (int x = 0; x < reel; x++)
                {
                    if (matrix.Data[x, y].Equals(0))
                    {
                        indecies[x] = y;
                        wonCount++;
                    }
                }
            }

            CombData.CombType type = CombData.CombType.None;
            // This method writes GameSettings.wonScatters only when the count reaches
            // scatterToWin, and InfoManager reads that value.
            if (wonCount >= GameSettings.Instance.scatterToWin)
            {
                GameSettings.Instance.wonScatters = wonCount;
                type = CombData.CombType.Scatter;
            }

            var comb = new CombData(type, indecies, null);
            return comb;
        }
    }
}
