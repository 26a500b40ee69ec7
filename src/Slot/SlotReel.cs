/*
 * Plain data holders passed between the slot classes: a reel strip of icon ids, the set of reels,
 * a grid of icons, one found combination, and the count of combinations per type. Their getters
 * return the stored arrays themselves, so SlotMachine's swaps change the reel strips in place.
 */
namespace Slot
{
    public class ReelData {
        private int[] item;

        public ReelData(int[] item) {
            this.item = item;
        }

        /// <summary>
        /// The strip is circular: SlotMachine.NextIconInReel wraps indices past the end back to the
        /// start.
        /// </summary>
        public int[] Item {
            get => item; 
        }
        public int Count {
            get => item.Length; 
        }
    }
    public class SlotData {
        private ReelData[] reel;

        public SlotData(ReelData[] reel) {
            this.reel = reel;
        }

        public ReelData[] Reel {
            get => reel; 
        }
        public int Count {
            get => reel.Length;
        }
    }
    /// <summary>
    /// Data is indexed as [reel, row], as filled by SlotManager.GetMatrix.
    /// </summary>
    public class Matrix {
        private int[,] data;
        private int reel;
        private int row;

        public Matrix(int[,] data, int reel, int row) {
            this.data = data;
            this.reel = reel;
            this.row = row;
        }

        public int[,] Data {
            get => data; 
        }
        public int Reel {
            get => reel; 
        }
        public int Row {
            get => row; 
        }
    }
    public class CombData {
        /// <summary>
        /// None is -1, so the four real types take the values 0 to 3.
        /// </summary>
        public enum CombType { None = -1, Single21, Double21, Five, Scatter }
        private CombType type;
        private int[] position;
        private int[] line;
        public CombData(CombType type, int[] position, int[] line) {
            this.type = type;
            this.position = position;
            this.line = line;
        }

        public CombType Type {
            get => type;
        }
        public int[] Position {
            get => position;
        }
        public int[] Line {
            get => line;
        }
    }
    /// <summary>
    /// How many combinations of each type one spin produced, as counted by
    /// ResultDetector.Analizator.
    /// </summary>
    public class WonData {
        private int single21;
        private int double21;
        private int five;
        private int scatter;
        public WonData(int single21, int double21, int five, int scatter) {
            this.single21 = single21;
            this.double21 = double21;
            this.five = five;
            this.scatter = scatter;
        }

        public int Single21 {
            get => single21;
        }
        public int Double21 {
            get => double21;
        }
        public int Five {
            get => five; 
        }
        public int Scatter {
            get => scatter; 
        }
    }
}
