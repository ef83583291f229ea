/*
 * Plain holder for a detail data block's version and three control blocks: two SubControlBlock
 * instances and one HistogramControlBlock. Callers set everything through properties after
 * construction; nothing is computed, validated or linked between the blocks here.
 */
using System;

namespace Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardCDBlocks
{
	/// <summary>
	/// Summary description for DetailDataBlock.
	/// </summary>
	public class DetailDataBlock
	{
        /// <summary>
        /// Holds two named values, 0 and 1; this class itself reads neither.
        /// </summary>
        public enum DetailDataBlockLayout
        {
            version = 0,
            blockCheckDDCB = 1,
        }

        /// <summary>
        /// The values SubControlBlock's constructor takes as its type argument.
        /// </summary>
        public enum SubBlockType 
        {
            profile,
            trend
        } 

        private int                     version;
        private SubControlBlock         pcb;
        private SubControlBlock         fccb;  
        private HistogramControlBlock   hcb;

		public DetailDataBlock()
		{
            // -1 means no version has been set yet, since a real version read as an int would be
            // zero or greater.
            version = -1;
            // Each control block stays null until a caller assigns it, so readers of PCB, FCCB or
            // HCB must handle null.
            pcb  = null;
            hcb  = null;
            fccb = null;
		}

        public int Version
        {
            get 
            {
                return version;
            }
            set
            {
                version = value;
            }
        }

        public HistogramControlBlock HCB
        {
            get
            {
                return hcb;
            }
            set
            {
                hcb = value;
            }
        }

        public SubControlBlock PCB
        {
            get 
            {
                return pcb;
            }
            set 
            {
                pcb = value;
            }
        }

        public SubControlBlock FCCB
        {
            get 
            {
                return fccb;
            }
            set 
            {
                fccb = value;
            }
        }
    }
}
