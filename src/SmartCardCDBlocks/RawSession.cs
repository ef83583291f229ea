/*
 * Holds one raw session record: a timestamp, an ArrayList of bytes, and an error status that
 * starts as NO_ERROR and may be changed later. The byte readers check that every byte they need
 * lies inside the list and return false instead of throwing, leaving the decoding to
 * ByteManipulator. get8Byte and get9Byte return the extracted bytes wrapped in a new RawSession
 * with timestamp 0. The indexer throws on a bad index, and ToXml writes the timestamp as both a
 * date and hex, with the bytes as one bracketed hex string.
 */
using System;
using System.Xml;
using System.Collections;
using System.Text;

using Encore.Logger;
using Zentevik.Obtedex.TherapyDataContainers.Base;
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.ParserUtils;
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.Common;
using Zentevik.Obtedex.TherapyDataContainers.PTD;

namespace Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardCDBlocks
{
	using Conversions = Encore.Utilities.Conversions;
	
	/// <summary>
	/// Summary description for RawSession.
	/// </summary>
	public class RawSession : IXmlDebug
	{
        /// <summary>
        /// The raw value is kept; only ToXml turns it into a date through
        /// Conversions.CtimeStructureToDateTime.
        /// </summary>
        private uint                            timeStamp;
        private SessionErrorStatus              errorStatus;
        /// <summary>
        /// Every element is cast to byte when read, so the list must hold boxed bytes; a boxed int,
        /// for example, would make that cast throw InvalidCastException.
        /// </summary>
        private System.Collections.ArrayList    data;

		/// <summary>
		/// Keeps a reference to the caller's list, not a copy, so writes through the indexer change
		/// that list. dataBlock is not checked for null; of the members here, only Checksum
		/// tolerates a null list.
		/// </summary>
		public RawSession(uint ts, System.Collections.ArrayList dataBlock)
		{
			data = dataBlock;
            timeStamp = ts;
            errorStatus = SessionErrorStatus.NO_ERROR;
		}

        #region Member Accessors
        public uint TimeStamp
        {
            get
            {
                return timeStamp;
            }
        }

        public System.Collections.ArrayList Data
        {
            get
            {
                return data;
            }
        }

        public SessionErrorStatus ErrorStatus
        {
            get
            {
                return errorStatus;
            }
            set
            {
                errorStatus = value;
            }
        }

        /// <summary>
        /// True only for a list with zero elements.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return (data.Count==0);
            }
        }
        #endregion

        #region Extraction Methods
        /// <summary>
        /// No range check happens here, unlike the get methods; how out-of-range arguments behave
        /// is up to ByteManipulator.ExtractBits.
        /// </summary>
        public uint extractBits(int index,int bitStart,int size)
        {
            return ByteManipulator.ExtractBits(data,index, bitStart, size);
        }

        /// <summary>
        /// On failure val is left at 0 and false is returned, so callers must check the result
        /// instead of trusting val.
        /// </summary>
        public bool getByte(int index,out byte val)
        {
            val = 0;
            if (index < 0 || index >= data.Count)
                return false;
            val = (byte)data[index];
            return true;
        }

        /// <summary>
        /// Both index and index + 1 must exist: with Count 4, index 2 succeeds and index 3 fails
        /// because 4 &gt;= 4. Byte order comes from ByteManipulator.TwoByte.
        /// </summary>
        public bool get2Byte(int index,out uint val)
        {
            val = 0;
            if (index < 0 || index >= data.Count || (index+1) >= data.Count)
                return false;
            ByteManipulator bm = new ByteManipulator();
            val = bm.TwoByte( data,index);
            return true;
        }
        
        /// <summary>
        /// Bytes index to index + 8 must exist: with Count 10, index 1 passes (9 &lt; 10) but index
        /// 2 fails (10 &gt;= 10). On failure the out value is null, not an empty session.
        /// </summary>
        public bool get9Byte(int index, out RawSession sessionToPopulate)
        {
            if (index < 0 || index >= data.Count || (index+8) >= data.Count)
            {
                sessionToPopulate = null;
                return false;
            }

            sessionToPopulate = new RawSession( 0, ByteManipulator.nineByte( data, index));
            return true;
        }

         /// <summary>
         /// Same pattern with eight bytes, index to index + 7; the result is a new RawSession with
         /// timestamp 0 and default error status.
         /// </summary>
         public bool get8Byte(int index, out RawSession sessionToPopulate)
        {
            if (index < 0 || index >= data.Count || (index+7) >= data.Count)
            {
                sessionToPopulate = null;
                return false;
            }

            sessionToPopulate = new RawSession( 0, ByteManipulator.eightByte( data, index));
            return true;
        }

        /// <summary>
        /// Needs index to index + 6; the seven bytes are combined into a ulong by
        /// ByteManipulator.sevenByte.
        /// </summary>
        public bool get7Byte(int index,out ulong val)
        {
            val = 0;
            if (index < 0 || index >= data.Count || (index+6) >= data.Count)
                return false;
            
            val = ByteManipulator.sevenByte( data,index);
            return true;
        }

        /// <summary>
        /// Unlike the get methods, a bad index throws IndexOutOfRangeException here. The setter
        /// writes into the shared list the constructor received.
        /// </summary>
        public byte this[int index]
        {
            get
            {
                if (index < 0 || index >= data.Count)
                    throw new System.IndexOutOfRangeException();
                return (byte)data[index];
            }
            set
            {
                if (index < 0 || index >= data.Count)
                    throw new System.IndexOutOfRangeException();
                data[index] = value;
            }
        }

        /// <summary>
        /// Reads the last byte; a null or empty list gives 0, so a returned 0 does not show whether
        /// a final byte exists.
        /// </summary>
        public byte Checksum
        {
            get
            {
                if (data == null || data.Count == 0)
                    return 0;
                return (byte)data[data.Count-1];
            }
        }
        #endregion
        
        #region IXmlDebug Members
        /// <summary>
        /// Builds a RawSession element with Date, Timestamp and ErrorStatus attributes and one Data
        /// child; the bytes become an attribute, not child nodes.
        /// </summary>
        public System.Xml.XmlNode ToXml(System.Xml.XmlDocument document)
        {
            XmlElement rawSessionNode = document.CreateElement("RawSession");

            XmlAttribute timestampAttrib = document.CreateAttribute("Date");
            // DateTime.ToString() without arguments uses the current culture, so this text changes
            // with the machine's locale settings.
            timestampAttrib.Value = Conversions.CtimeStructureToDateTime(TimeStamp).ToString();
            rawSessionNode.SetAttributeNode(timestampAttrib);

            XmlAttribute hexTimestampAttrib = document.CreateAttribute("Timestamp");
            // "X8" gives eight upper-case hex digits with leading zeros, so 0x1A2B gives 00001A2B.
            hexTimestampAttrib.Value = TimeStamp.ToString("X8");
            rawSessionNode.SetAttributeNode(hexTimestampAttrib);

            XmlAttribute errorStatusAttrib = document.CreateAttribute("ErrorStatus");
            errorStatusAttrib.Value = errorStatus.ToString();
            rawSessionNode.SetAttributeNode(errorStatusAttrib);            

            XmlElement dataNode = document.CreateElement("Data");

            XmlAttribute hexDataAttrib = document.CreateAttribute("Value");
            dataNode.SetAttributeNode(hexDataAttrib);

            StringBuilder hexString = new StringBuilder();

            foreach (byte b in data)
            {
                // Each byte becomes two hex digits in brackets, so bytes 0x0A and 0xFF give
                // "[0A][FF]"; an empty list gives an empty Value.
                hexString.Append("[" + b.ToString("X2") + "]");
            }

            hexDataAttrib.Value = hexString.ToString();

            rawSessionNode.AppendChild(dataNode);

            return rawSessionNode;
        }
        #endregion
    }
}
