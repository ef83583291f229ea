/*
 * Describes the card information block, which holds the card version and, in the version-0 layout,
 * a checksum plus start and end addresses for the UIDB, CPB, CDCB and CDB blocks. The V0 subclass
 * takes the block's own card position and adds each layout offset to it, so a reader can locate
 * each address field and read it into the matching property. The base type stores only a version,
 * which the V0 subclass pins to 0. ToXml writes the version and then every V0 value for debug
 * inspection.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using Zentevik.Obtedex.TherapyDataContainers.Base;
using Zentevik.Obtedex.TherapyDataContainers.PTD;
using Encore.Logger;

namespace Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardBlocks
{
   #region CardInformationBlock

   public class CardInformationBlock : DeviceDataFormatType, IDeviceDataFormat, IXmlDebug
   {
      /// <summary>
      /// 100000 is larger than 0xFFFF, so it cannot equal any value that fits in the two-byte gaps
      /// between V0 address fields.
      /// </summary>
      public const UInt32 InvalidAddr = 100000;

      public enum cibLayoutOffsets : ushort
      {
         /// <summary>
         /// The version byte sits at 3, matching SmartcardBlockOffsets.cardVersion in the card
         /// header.
         /// </summary>
         version = 0x0003,
      }

      public virtual Byte CardVersion { get; set; }

      public CardInformationBlock()
      {
      }

      /// <summary>
      /// Only the base type keeps a given version; the V0 override always reports 0.
      /// </summary>
      public CardInformationBlock(Byte cardVersion)
      {
         this.CardVersion = cardVersion;
      }

      #region IDeviceDataFormat Members

      public FormatTypes Type { get { return FormatTypes.DATA_FORMAT; } }

      /// <summary>
      /// The base element holds only CardVersion, and the V0 override appends its fields to this
      /// same node.
      /// </summary>
      public virtual XmlNode ToXml(XmlDocument document)
      {
         XmlElement xelRoot = document.CreateElement("CardInformationBlock");

         XmlElement xelCardVersion = document.CreateElement("CardVersion");
         XmlAttribute xattr = document.CreateAttribute("Value");
         xattr.Value = this.CardVersion.ToString();
         xelCardVersion.SetAttributeNode(xattr);
         xelRoot.AppendChild(xelCardVersion);

         return xelRoot;
      }

      #endregion
   }

   #endregion

   #region CardInformationBlockV0

   public sealed class CardInformationBlockV0 : CardInformationBlock
   {
      #region boundary block address offsets

      /// <summary>
      /// The V0 block spans offsets 0 through 0x14 and ends on its checksum byte.
      /// </summary>
      public enum cibV0BlockAddr : ushort
      {
         start = 0x0000,
         end = 0x0014
      }

      /// <summary>
      /// Address fields are two bytes apart starting at 4, with each start immediately followed by
      /// its end. The checksum follows the last end field at 0x14 = 20.
      /// </summary>
      private enum cibV0LayoutOffsets : ushort
      {
         startUIDB = 0x0004,
         endUIDB = 0x0006,
         startCPB = 0x0008,
         endCPB = 0x000A,
         startCDCB = 0x000C,
         endCDCB = 0x000E,
         startCDB = 0x0010,
         endCDB = 0x0012,
         targetChecksum = 0x0014,
      }

      #endregion

      private const UInt32 outOfRangeAddr = InvalidAddr;
      private UInt32 blockPosition;

      /// <summary>
      /// Fixed at 0 for this layout; the setter ignores values.
      /// </summary>
      public override Byte CardVersion { get { return 0; } set { } }
      public UInt32 StartAddrUIDB { get; set; }
      public UInt32 EndAddrUIDB { get; set; }
      public UInt32 StartAddrCPB { get; set; }
      public UInt32 EndAddrCPB { get; set; }
      public UInt32 StartAddrCDCB { get; set; }
      public UInt32 EndAddrCDCB { get; set; }
      public UInt32 StartAddrCDB { get; set; }
      public UInt32 EndAddrCDB { get; set; }

      public Byte RecordedChecksum { get; set; }
      public Byte ComputedChecksum { get; set; }

      /// <summary>
      /// Stores only the block's card position; the address and checksum properties stay 0 until a
      /// reader assigns them.
      /// </summary>
      public CardInformationBlockV0(UInt32 BlockPosition)
      {
         this.blockPosition = BlockPosition;
      }

      /// <summary>
      /// The recorded checksum is written under the element name TargetChecksum, matching the
      /// layout's targetChecksum field, and the computed checksum follows it. The eight addresses
      /// come next in UIDB, CPB, CDCB, CDB order, each start before its end.
      /// </summary>
      public override XmlNode ToXml(XmlDocument document)
      {
         XmlNode xelStartBlock = base.ToXml(document);

         XmlElement xelField = document.CreateElement("TargetChecksum");
         XmlAttribute xattr = document.CreateAttribute("Value");
         xattr.Value = this.RecordedChecksum.ToString();
         xelField.SetAttributeNode(xattr);
         xelStartBlock.AppendChild(xelField);

         xelField = document.CreateElement("ComputedChecksum");
         xattr = document.CreateAttribute("Value");
         xattr.Value = this.ComputedChecksum.ToString();
         xelField.SetAttributeNode(xattr);
         xelStartBlock.AppendChild(xelField);

         xelField = document.CreateElement("StartAddrUIDB");
         xattr = document.CreateAttribute("Value");
         xattr.Value = this.StartAddrUIDB.ToString();
         xelField.SetAttributeNode(xattr);
         xelStartBlock.AppendChild(xelField);

         xelField = document.CreateElement("EndAddrUIDB");
         xattr = document.CreateAttribute("Value");
         xattr.Value = this.EndAddrUIDB.ToString();
         xelField.SetAttributeNode(xattr);
         xelStartBlock.AppendChild(xelField);

         xelField = document.CreateElement("StartAddrCPB");
         xattr = document.CreateAttribute("Value");
         xattr.Value = this.StartAddrCPB.ToString();
         xelField.SetAttributeNode(xattr);
         xelStartBlock.AppendChild(xelField);

         xelField = document.CreateElement("EndAddrCPB");
         xattr = document.CreateAttribute("Value");
         xattr.Value = this.EndAddrCPB.ToString();
         xelField.SetAttributeNode(xattr);
         xelStartBlock.AppendChild(xelField);

         xelField = document.CreateElement("StartAddrCDCB");
         xattr = document.CreateAttribute("Value");
         xattr.Value = this.StartAddrCDCB.ToString();
         xelField.SetAttributeNode(xattr);
         xelStartBlock.AppendChild(xelField);

         xelField = document.CreateElement("EndAddrCDCB");
         xattr = document.CreateAttribute("Value");
         xattr.Value = this.EndAddrCDCB.ToString();
         xelField.SetAttributeNode(xattr);
         xelStartBlock.AppendChild(xelField);

         xelField = document.CreateElement("StartAddrCDB");
         xattr = document.CreateAttribute("Value");
         xattr.Value = this.StartAddrCDB.ToString();
         xelField.SetAttributeNode(xattr);
         xelStartBlock.AppendChild(xelField);

         xelField = document.CreateElement("EndAddrCDB");
         xattr = document.CreateAttribute("Value");
         xattr.Value = this.EndAddrCDB.ToString();
         xelField.SetAttributeNode(xattr);
         xelStartBlock.AppendChild(xelField);

         return xelStartBlock;
      }

      /// <summary>
      /// Each offset is the layout value plus the block position; for example, a block at 0x40
      /// gives StartCDBOffset 0x40 + 0x10 = 0x50 and TargetChecksumOffset 0x54.
      /// </summary>
      public UInt32 StartUIDBOffset { get { return (UInt32)cibV0LayoutOffsets.startUIDB + this.blockPosition; } }
      public UInt32 EndUIDBOffset { get { return (UInt32)cibV0LayoutOffsets.endUIDB + this.blockPosition; } }
      public UInt32 StartCPBOffset { get { return (UInt32)cibV0LayoutOffsets.startCPB + this.blockPosition; } }
      public UInt32 EndCPBOffset { get { return (UInt32)cibV0LayoutOffsets.endCPB + this.blockPosition; } }
      public UInt32 StartCDCBOffset { get { return (UInt32)cibV0LayoutOffsets.startCDCB + this.blockPosition; } }
      public UInt32 EndCDCBOffset { get { return (UInt32)cibV0LayoutOffsets.endCDCB + this.blockPosition; } }
      public UInt32 StartCDBOffset { get { return (UInt32)cibV0LayoutOffsets.startCDB + this.blockPosition; } }
      public UInt32 EndCDBOffset { get { return (UInt32)cibV0LayoutOffsets.endCDB + this.blockPosition; } }
      public UInt32 TargetChecksumOffset { get { return (UInt32)cibV0LayoutOffsets.targetChecksum + this.blockPosition; } }

   }

   #endregion
}
