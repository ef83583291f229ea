/*
 * Models the card data control block as a base type that carries only a version byte and a
 * version-0 subclass. The subclass records the fields read from that block and computes their
 * absolute card addresses. It is built from the block's start address, and each *Offset property
 * adds a fixed field offset to it, so a reader can fetch each field from the card image and store
 * it in the matching property. Recorded and computed checksums are kept side by side, and both
 * appear in the XML. ToXml extends the base element with one child per V0 field for debug output.
 */
using System;
using System.Xml;
using Zentevik.Obtedex.TherapyDataContainers.Base;
using Zentevik.Obtedex.TherapyDataContainers.PTD;
using Encore.Logger;
using System.Xml.Serialization;

namespace Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardBlocks
{
   #region CardDataControlBlock

   public class CardDataControlBlock : IDeviceDataFormat, IXmlDebug
   {
      /// <summary>
      /// The version is the block's first byte; the V0 offsets start after it at 1.
      /// </summary>
      public const int CDCB_VERSION_OFFSET = 0;

      public CardDataControlBlock()
      {
      }

      public CardDataControlBlock(Byte cdcbVersion)
      {
         this.CDCBVersion = cdcbVersion;
      }

      public virtual Byte CDCBVersion { get; set; }

      #region IDeviceDataFormat members

      public FormatTypes Type { get { return FormatTypes.DATA_FORMAT; } }


      public virtual XmlNode ToXml(XmlDocument document)
      {
         XmlElement xelRoot = document.CreateElement("CardDataControlBlock");

         XmlElement xelCDCBVersion = document.CreateElement("CDCB_Version");
         XmlAttribute xattr = document.CreateAttribute("Value");
         xattr.Value = this.CDCBVersion.ToString();
         xelCDCBVersion.SetAttributeNode(xattr);
         xelRoot.AppendChild(xelCDCBVersion);

         return xelRoot;
      }

      #endregion IDeviceDataFormat members
   }

   #endregion

   #region CardDataControlBlockV0

   public sealed class CardDataControlBlockV0 : CardDataControlBlock
   {
      private const ushort INVALID_USHORT_VALUE = 0xFFFF;
      private const byte INVALID_BYTE_VALUE = 0xFF;

      /// <summary>
      /// The V0 layout after the version byte has the CDB version at 1 and its checksum at 2. Two
      /// identical six-byte groups follow at 3-8 and 9-14, each made of a valid flag (1 byte), head
      /// pointer (2), tail pointer (2) and checksum (1).
      /// </summary>
      private const int CDB_VERSION_OFFSET = 1;
      private const int RECORDED_VERSION_CHECKSUM_OFFSET = 2;

      private const int VALID_FLAG_ONE_OFFSET = 3;
      private const int HEAD_PTR_ONE_OFFSET = VALID_FLAG_ONE_OFFSET + 1;
      private const int TAIL_PTR_ONE_OFFSET = HEAD_PTR_ONE_OFFSET + 2;
      private const int RECORDED_CHECKSUM_ONE_OFFSET = TAIL_PTR_ONE_OFFSET + 2;

      private const int VALID_FLAG_TWO_OFFSET = RECORDED_CHECKSUM_ONE_OFFSET + 1;
      private const int HEAD_PTR_TWO_OFFSET = VALID_FLAG_TWO_OFFSET + 1;
      private const int TAIL_PTR_TWO_OFFSET = HEAD_PTR_TWO_OFFSET + 2;
      private const int RECORDED_CHECKSUM_TWO_OFFSET = TAIL_PTR_TWO_OFFSET + 2;

      private UInt32 blockStartingPosition;

      /// <summary>
      /// Fields start marked as unread: flag 0, both pointers 0xFFFF and the version checksum 0xFF.
      /// The pointer properties are 32-bit, so the XML shows 65535 until a value is stored.
      /// </summary>
      public CardDataControlBlockV0(UInt32 startPosition)
      {
         this.blockStartingPosition = startPosition;
         this.ValidFlag = 0;
         this.BeginData = INVALID_USHORT_VALUE;
         this.EndData = INVALID_USHORT_VALUE;
         this.RecordedVersionChecksum = INVALID_BYTE_VALUE;
      }

      /// <summary>
      /// Absolute address = field offset + block start; for example, a block at 0x100 has its
      /// second head pointer at 0x100 + 10 = 0x10A.
      /// </summary>
      public UInt32 CDBVersionOffset { get { return CDB_VERSION_OFFSET + blockStartingPosition; } }

      public UInt32 RecordedVersionChecksumOffset { get { return RECORDED_VERSION_CHECKSUM_OFFSET + blockStartingPosition; } }

      public UInt32 ValidFlagOneOffset { get { return VALID_FLAG_ONE_OFFSET + blockStartingPosition; } }
      public UInt32 HeadPtrOneOffset { get { return HEAD_PTR_ONE_OFFSET + blockStartingPosition; } }
      public UInt32 TailPtrOneOffset { get { return TAIL_PTR_ONE_OFFSET + blockStartingPosition; } }
      public UInt32 RecordedChecksumOneOffset { get { return RECORDED_CHECKSUM_ONE_OFFSET + blockStartingPosition; } }

      public UInt32 ValidFlagTwoOffset { get { return VALID_FLAG_TWO_OFFSET + blockStartingPosition; } }
      public UInt32 HeadPtrTwoOffset { get { return HEAD_PTR_TWO_OFFSET + blockStartingPosition; } }
      public UInt32 TailPtrTwoOffset { get { return TAIL_PTR_TWO_OFFSET + blockStartingPosition; } }
      public UInt32 RecordedChecksumTwoOffset { get { return RECORDED_CHECKSUM_TWO_OFFSET + blockStartingPosition; } }

      /// <summary>
      /// Fixed at 0 for this layout; assignments through the base property are dropped.
      /// </summary>
      public override Byte CDCBVersion { get { return 0; } set { } }
      public byte CDBVersion { get; set; }
      public byte RecordedVersionChecksum { get; set; }
      public byte ComputedVersionChecksum { get; set; }

      public Byte ValidFlag { get; set; }
      public UInt32 BeginData { get; set; }
      public UInt32 EndData { get; set; }
      public byte RecordedControlBlockChecksum { get; set; }
      public byte ComputedControlBlockChecksum { get; set; }

      /// <summary>
      /// Builds one element with a single string attribute; ToXml uses it for every V0 field.
      /// </summary>
      static private XmlElement createXmlElement(XmlDocument document, String elementName, String attrName, String attrValue)
      {
         XmlElement xelRoot = document.CreateElement(elementName);
         XmlAttribute xattr = document.CreateAttribute(attrName);
         xattr.Value = attrValue;
         xelRoot.SetAttributeNode(xattr);
         return xelRoot;
      }

      public override XmlNode ToXml(XmlDocument document)
      {
         // Starts from the base element so the CDCB_Version child comes first, then appends the
         // fields in a fixed order. HeadPointer and TailPointer carry BeginData and EndData.
         XmlNode root = base.ToXml(document);
         root.AppendChild(createXmlElement(document, "CDBVersion", "Value", this.CDBVersion.ToString()));
         root.AppendChild(createXmlElement(document, "RecordedVersionChecksum", "Value", this.RecordedVersionChecksum.ToString()));
         root.AppendChild(createXmlElement(document, "ComputedVersionChecksum", "Value", this.ComputedVersionChecksum.ToString()));
         root.AppendChild(createXmlElement(document, "ControlBlockValidityFlag", "Value", this.ValidFlag.ToString()));
         root.AppendChild(createXmlElement(document, "HeadPointer", "Value", this.BeginData.ToString()));
         root.AppendChild(createXmlElement(document, "TailPointer", "Value", this.EndData.ToString()));
         root.AppendChild(createXmlElement(document, "RecordedControlBlockChecksum", "Value", this.RecordedControlBlockChecksum.ToString()));
         root.AppendChild(createXmlElement(document, "ComputedControlBlockChecksum", "Value", this.ComputedControlBlockChecksum.ToString()));
         return root;
      }
   }

   #endregion

}
