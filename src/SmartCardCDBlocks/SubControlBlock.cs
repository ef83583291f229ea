/*
 * ICircularDataBlock implementation for one circular sub-area, holding a validity flag, head and
 * tail pointers and low and high boundaries. It is plain storage: nothing is validated and no
 * wrap-around arithmetic happens here.
 */
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.Common;

namespace Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardCDBlocks
{
	/// <summary>
	/// Summary description for SubControlBlock.
	/// </summary>
	public class SubControlBlock : ICircularDataBlock
	{
        private bool                     valid;
        private uint                     headPtr;
        private uint                     tailPtr;
        private uint                     blockLoBoundary;
        private uint                     blockHiBoundary;

		/// <summary>
		/// Every new block starts invalid with all pointers and boundaries at 0, whatever type is
		/// passed.
		/// </summary>
		public SubControlBlock(DetailDataBlock.SubBlockType type)
		{
            valid = false;
            headPtr = 0;
            tailPtr = 0;
            blockLoBoundary = 0;
            blockHiBoundary = 0;
        }

        #region Member Accessors
        public bool Valid
        {
            get { return valid; }
            set { valid = value; }
        }

        /// <summary>
        /// BeginData is backed by headPtr and EndData by tailPtr; unlike HistogramControlBlock, the
        /// end position is actually stored.
        /// </summary>
        public uint BeginData
        {
            get { return headPtr; }
            set { headPtr = value; }
        }

        public uint EndData
        {
            get { return tailPtr; }
            set { tailPtr = value; }
        }

        /// <summary>
        /// Boundaries are not checked against each other or against the head and tail pointers.
        /// </summary>
        public uint BlockLoBoundary
        {
            get { return blockLoBoundary; }
            set { blockLoBoundary = value; }
        }

        public uint BlockHiBoundary
        {
            get { return blockHiBoundary; }
            set { blockHiBoundary = value; }
        }
        #endregion
    }
}
