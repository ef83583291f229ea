/*
 * ICircularDataBlock implementation for a histogram area. It stores a validity flag, a head
 * pointer, an item count and low and high boundaries. Unlike SubControlBlock it keeps no tail:
 * EndData always reads 0 and ignores writes, and the amount of data is carried by NumberItems
 * instead.
 */
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.Common;

namespace Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardCDBlocks
{
	public class HistogramControlBlock : ICircularDataBlock
	{
        private bool   valid;
        private uint   headPtr;
        private uint   numberOfItems;
        private uint   blockLoBoundary;
        private uint   blockHiBoundary;

        /// <summary>
        /// A new block reads as invalid, with every pointer, count and boundary at 0, until a
        /// parser sets them.
        /// </summary>
        public HistogramControlBlock()
        {
            valid            = false;
            headPtr          = 0;
            numberOfItems    = 0;
            blockLoBoundary  = 0;
            blockHiBoundary  = 0;
        }

        /// <summary>
        /// Kept apart from the pointers because EndData holds no end position for this block type.
        /// </summary>
        public uint NumberItems
        {
            get
            {
                return numberOfItems;
            }
            set
            {
                numberOfItems = value;
            }
        }

        public bool Valid            
        {
            get
            {
                return valid;
            }
            set
            {
                valid = value;
            }
        }
        
        /// <summary>
        /// BeginData is backed by headPtr, so the interface's start position is the histogram head.
        /// </summary>
        public uint BeginData     
        {
            get
            {
                return headPtr;
            }
            set
            {
                headPtr = value;
            }
        }

        /// <summary>
        /// Always returns 0 and the setter drops the value, so code that sets EndData and reads it
        /// back through ICircularDataBlock gets 0.
        /// </summary>
        public uint EndData       
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }
        /// <summary>
        /// Stored as given, with no check that the low boundary is at or below the high one or that
        /// the head lies between them.
        /// </summary>
        public uint BlockLoBoundary  
        {
            get
            {
                return blockLoBoundary;
            }
            set
            {
                blockLoBoundary = value;
            }
        }

        public uint BlockHiBoundary  
        {
            get
            {
                return blockHiBoundary;
            }
            set
            {
                blockHiBoundary = value;
            }
        }
	}
}
