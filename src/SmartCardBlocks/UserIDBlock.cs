/*
 * Models the user ID block as a base type that carries a version byte and a version-2 subclass
 * holding the block's text fields and checksums. The V2 subclass is built from the block's card
 * position, and each *Offset property adds a fixed field offset to it so a reader can locate the
 * raw field. UIDBV2FieldSizes gives how many bytes each text field spans. ToXml writes the
 * version, both checksums and then each text field for debug output.
 */
using System;
using System.Xml;
using Zentevik.Obtedex.TherapyDataContainers.Base;
using Zentevik.Obtedex.TherapyDataContainers.PTD;
using Encore.Logger;

namespace Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardBlocks
{
   #region UIDBlock

   public class UserIDBlock : DeviceDataFormatType, IDeviceDataFormat, IXmlDebug
   {
      public enum UIDBlockOffsets : ushort
      {
         /// <summary>
         /// The version byte is the block's first byte; the V2 fields start at 1.
         /// </summary>
         version = 0x0000
      }

      public UserIDBlock()
      {
      }

      public UserIDBlock(Byte uidbVersion)
      {
         this.UIDBVersion = uidbVersion;
      }

      /// <summary>
      /// The base value is whatever was assigned; V2 overrides it with a constant.
      /// </summary>
      public virtual Byte UIDBVersion { get; set; }

      #region IDeviceDataFormat members

      public FormatTypes Type { get { return FormatTypes.DATA_FORMAT; } }

      public virtual XmlNode ToXml(XmlDocument document)
      {
         XmlElement xelRoot = document.CreateElement("UserIDBlock");

         XmlElement xelUIDBVersion = document.CreateElement("UIDB_Version");
         XmlAttribute xattr = document.CreateAttribute("Value");
         xattr.Value = this.UIDBVersion.ToString();
         xelUIDBVersion.SetAttributeNode(xattr);
         xelRoot.AppendChild(xelUIDBVersion);

         return xelRoot;
      }

      #endregion
   }

   #endregion

   #region UIDBlockV2

   public sealed class UserIDBlockV2 : UserIDBlock
   {
      /// <summary>
      /// Fields are packed back to back, so each offset equals the previous offset plus that
      /// field's size. For example, personalID at 1 + 16 gives 0x11, and textData at 0x57 + 32
      /// lands on the checksum at 0x77, making a V2 block 0x78 = 120 bytes.
      /// </summary>
      public enum UIDBV2BlockOffsets : ushort
      {
         personalID = 0x0001,
         patientFName = 0x0011,
         patientLName = 0x002A,
         serialNumber = 0x0043,
         modelNumber = 0x004D,
         textData = 0x0057,
         recordedChecksum = 0x0077
      }

      /// <summary>
      /// Byte spans of the text fields in the card layout; the one-byte checksum has no entry.
      /// </summary>
      public enum UIDBV2FieldSizes : byte
      {
         personalIDSize = 16,
         patientFNameSize = 25,
         patientLNameSize = 25,
         serialNumberSize = 10,
         modelNumberSize = 10,
         textDataSize = 32,
      }

      uint blockPosition;
      /// <summary>
      /// Absolute addresses; for example, a block at 0x300 has its serial number at 0x300 + 0x43 =
      /// 0x343.
      /// </summary>
      public UInt32 PersonalIDOffset { get { return (UInt32)UIDBV2BlockOffsets.personalID + blockPosition; } }
      public UInt32 PatientFNameOffset { get { return (UInt32)UIDBV2BlockOffsets.patientFName + blockPosition; } }
      public UInt32 PatientLNameOffset { get { return (UInt32)UIDBV2BlockOffsets.patientLName + blockPosition; } }
      public UInt32 SerialNumberOffset { get { return (UInt32)UIDBV2BlockOffsets.serialNumber + blockPosition; } }
      public UInt32 ModelNumberOffset { get { return (UInt32)UIDBV2BlockOffsets.modelNumber + blockPosition; } }
      public UInt32 TextDataOffset { get { return (UInt32)UIDBV2BlockOffsets.textData + blockPosition; } }
      public UInt32 RecordedChecksumOffset { get { return (UInt32)UIDBV2BlockOffsets.recordedChecksum + blockPosition; } }


      /// <summary>
      /// Always 0x02 for this layout; the setter ignores values.
      /// </summary>
      public override Byte UIDBVersion { get { return 0x02; } set { } }

      public String PersonalID { get; set; }
      public String PatientFName { get; set; }
      public String PatientLName { get; set; }
      public String SerialNumber { get; set; }
      public String ModelNumber { get; set; }
      public String TextData { get; set; }
      public byte RecordedChecksum { get; set; }
      public byte ComputedChecksum { get; set; }

      /// <summary>
      /// Stores only the position; the strings stay null and the checksums 0 until assigned.
      /// </summary>
      public UserIDBlockV2(UInt32 BlockPosition)
      {
         this.blockPosition = BlockPosition;
      }

      public override XmlNode ToXml(XmlDocument document)
      {
         // Appends to the base element after its UIDB_Version child, so the output order is
         // version, recorded checksum, computed checksum, then the six text fields.
         XmlNode xelStartBlock = base.ToXml(document);

         XmlElement xelField = document.CreateElement("RecordedChecksum");
         XmlAttribute xattr = document.CreateAttribute("Value");
         xattr.Value = this.RecordedChecksum.ToString();
         xelField.SetAttributeNode(xattr);
         xelStartBlock.AppendChild(xelField);

         xelField = document.CreateElement("ComputedChecksum");
         xattr = document.CreateAttribute("Value");
         xattr.Value = this.ComputedChecksum.ToString();
         xelField.SetAttributeNode(xattr);
         xelStartBlock.AppendChild(xelField);

         xelField = document.CreateElement("PersonalID");
         xattr = document.CreateAttribute("Value");
         // A null field is written as the literal text "empty", and the same rule applies to the
         // other five strings below.
         xattr.Value = this.PersonalID == null ? "empty" : this.PersonalID;
         xelField.SetAttributeNode(xattr);
         xelStartBlock.AppendChild(xelField);

         xelField = document.CreateElement("PatientFirstName");
         xattr = document.CreateAttribute("Value");
         xattr.Value = this.PatientFName == null ? "empty" : this.PatientFName;
         xelField.SetAttributeNode(xattr);
         xelStartBlock.AppendChild(xelField);

         xelField = document.CreateElement("PatientLastName");
         xattr = document.CreateAttribute("Value");
         xattr.Value = this.PatientLName == null ? "empty" : this.PatientLName;
         xelField.SetAttributeNode(xattr);
         xelStartBlock.AppendChild(xelField);

         xelField = document.CreateElement("SerialNumber");
         xattr = document.CreateAttribute("Value");
         xattr.Value = this.SerialNumber == null ? "empty" : this.SerialNumber;
         xelField.SetAttributeNode(xattr);
         xelStartBlock.AppendChild(xelField);

         xelField = document.CreateElement("ModelNumber");
         xattr = document.CreateAttribute("Value");
         xattr.Value = this.ModelNumber == null ? "empty" : this.ModelNumber;
         xelField.SetAttributeNode(xattr);
         xelStartBlock.AppendChild(xelField);

         xelField = document.CreateElement("TextData");
         xattr = document.CreateAttribute("Value");
         xattr.Value = this.TextData == null ? "empty" : this.TextData;
         xelField.SetAttributeNode(xattr);
         xelStartBlock.AppendChild(xelField);

         return xelStartBlock;
      }

   }

   #endregion

}
