/*
 * Holds the reel strips of the machine and the start and stop positions of a spin, and builds and
 * rigs them. The static factories make five reels, each a random shuffle of the icon ids 0 to 13,
 * and random positions. Before a spin the presenter sets a new stop position and may then call
 * AddScatter, AddDouble21 or AddFive. These move chosen icons into the window at the stop position
 * by swapping them within a reel. Because every change is a swap, each reel stays a permutation of
 * 0 to 13, which FindIconInReel relies on to locate the icon it looks for.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Slot
{
    public class SlotMachine {
        private SlotData data;
        private int[] startPos;
        private int[] finishPos;

        public SlotMachine(SlotData data, int[] startPos, int[] finishPos) {
            this.data = data;
            this.startPos = startPos;
            this.finishPos = finishPos;
        }

        public static int MAX_ITEM = 14;
        public static int MAX_REEL = 5;

        public SlotData Data {
            get => data;
        }
        public int[] StartPos {
            get => startPos;
        }
        public int[] FinishPos {
            get => finishPos;
        }

        public static SlotData CreateRandomSlot() {
            ReelData[] reel = new ReelData[MAX_REEL];
            for (int i=0; i< MAX_REEL; i++) {
                reel[i] = CreateRandomReel();
            }
            return new SlotData(reel);
        }
        public static ReelData CreateRandomReel() {
            // Draws without replacement from the list of remaining ids, so the reel gets every id
            // from 0 to MAX_ITEM - 1 exactly once in random order.
            int[] item = new int[MAX_ITEM];
            List<int> indexCount = new List<int>();
            for (int i = 0; i < MAX_ITEM; i++) {
                indexCount.Add(i);
            }

            for (int i = 0; i < MAX_ITEM; i++) {
                int count = indexCount.Count;
                int index = Random.Range(0, count);
                item[i] = indexCount[index];
                indexCount.RemoveAt(index);
            }
            return new ReelData(item);
        }
        public static int[] CreateRandomSlotPosition() {
            int[] startPos = new int[MAX_REEL];
            for (int i = 0; i < MAX_REEL; i++) {
                startPos[i] = Random.Range(0, MAX_ITEM);
            }
            return startPos;
        }
        public void SetRandomStopPosition() {
            finishPos = CreateRandomSlotPosition();
        }

        public void AddScatter() {
            List<int> reelIndex = new List<int>();
            for (int i=0; i< MAX_REEL; i++) {
                reelIndex.Add(i);
            }
            // Chooses between scatterToWin and MAX_REEL reels, since the integer upper bound is
            // exclusive, hence the + 1. It then drops random reels from the full list until that
            // many remain.
            int countScatter = Random.Range(GameSettings.Instance.scatterToWin, MAX_REEL + 1);
            while (reelIndex.Count > countScatter) {
                int index = Random.Range(0, reelIndex.Count);
                reelIndex.RemoveAt(index);
            }

            for (int i=0; i< reelIndex.Count; i++) {
                int index = reelIndex[i];
                // Moves icon 0 to a spot 0 to 3 steps past the stop position by swapping it with
                // the icon there, so the displaced icon takes icon 0's old place.
                int iconIndex = FindIconInReel(0, index);
                int finishIndex = finishPos[index];
                int shiftIndex = Random.Range(0, 4);
                int slotShiftPosition = NextIconInReel(finishIndex, shiftIndex);
                int replaceIcon = data.Reel[index].Item[slotShiftPosition];
                data.Reel[index].Item[slotShiftPosition] = 0;
                data.Reel[index].Item[iconIndex] = replaceIcon;
            }
        }
        public void AddDouble21() {
            // Splits the two 21s into two or three cards each. The 3 + 3 case is cut to 3 + 2
            // because ChangeIcons puts one card on each reel and there are only five reels, so the
            // total is 4 or 5.
            int countCards1 = Random.Range(2, 4);
            int countCards2 = Random.Range(2, 4);
            if (countCards1.Equals(3) && countCards2.Equals(3)) {
                countCards2 = 2;
            }
            int[] cards1 = Create21(countCards1);
            int[] cards2 = Create21(countCards2);
            int[] trickCards = new int[countCards1 + countCards2];
            int count = 0;
            foreach (var item in cards1) {
                trickCards[count] = item;
                count++;
            }
            foreach (var item in cards2) {
                trickCards[count] = item;
                count++;
            }
            ChangeIcons(trickCards);
        }
        public void AddFive() {
            int[] cards = Create21(5);
            ChangeIcons(cards);
        }
        private void ChangeIcons(int[] trickCards) {
            // One line from GameSettings.combs is chosen at random, and Contex[p][i] serves as the
            // row offset for reel i. Reel i gets card i at that offset from its stop position,
            // swapped with the icon that held that spot.
            LineDetector lineDetector = new LineDetector(GameSettings.Instance.combs);

            int p = Random.Range(0, lineDetector.Count);
            for (int i = 0; i < trickCards.Length; i++) {
                int icon = trickCards[i];
                int iconIndex = FindIconInReel(icon, i);
                int finishIndex = finishPos[i];
                int shiftIndex = lineDetector.Contex[p][i];
                int slotShiftPosition = NextIconInReel(finishIndex, shiftIndex);
                int replaceIcon = data.Reel[i].Item[slotShiftPosition];
                data.Reel[i].Item[slotShiftPosition] = icon;
                data.Reel[i].Item[iconIndex] = replaceIcon;
            }
        }
        /// <summary>
        /// Builds countCards icons whose values add up to 21. It starts from 11 and 10 and keeps
        /// replacing a random value by two positive parts that sum to it, where a 1 is never split.
        /// Values then map to icons: 11 becomes 1, 10 becomes one of 10 to 13, and values below 10
        /// stay as they are. Example: three cards, with 10 split into 4 and 6, give icons 1, 4 and
        /// 6 in shuffled order.
        /// </summary>
        private int[] Create21(int countCards) {
            List<int> cardNom = new List<int>();
            cardNom.Add(11);
            cardNom.Add(10);

            while (cardNom.Count < countCards) {
                int index = Random.Range(0, cardNom.Count);
                int item = cardNom[index];
                if (!item.Equals(1)) {
                    int optionArg1 = Random.Range(1, item);
                    int optionArg2 = item - optionArg1;
                    cardNom.RemoveAt(index);
                    cardNom.Add(optionArg1);
                    cardNom.Add(optionArg2);
                }
            }


            int[] cards = new int[countCards];
            for (int i=0; i< countCards; i++) {
                if(cardNom[i].Equals(11)) {
                    cards[i] = 1;
                }
                if(cardNom[i].Equals(10)) {
                    cards[i] = Random.Range(10, 14);
                }
                if(cardNom[i] < 10) {
                    cards[i] = cardNom[i];
                }
            }
            for (int i=0; i< countCards; i++) {
                int card = cards[i];
                int index = Random.Range(0, countCards);
                cards[i] = cards[index];
                cards[index] = card;
            }
            return cards;
        }

        private int FindIconInReel(int icon, int reelIndex) {
            for (int i = 0; i < MAX_ITEM; i++) {
                if (data.Reel[reelIndex].Item[i].Equals(icon)) {
                    return i;
                }
            }
            return -1;
        }
        public int NextIconInReel(int iconIndex) {
            return NextIconInReel(iconIndex, 1);
        }
        /// <summary>
        /// Wraps once around the circular strip, which is enough for iconIndex below MAX_ITEM and
        /// step up to MAX_ITEM: 12 + 3 = 15 gives 1.
        /// </summary>
        public int NextIconInReel(int iconIndex, int step) {
            int index = iconIndex + step;
            if (index >= MAX_ITEM) {
                index -= MAX_ITEM;
            }
            return index;
        }
    }
}
