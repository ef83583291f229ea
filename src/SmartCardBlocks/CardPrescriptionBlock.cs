/*
 * Models the card prescription block as a base type with a version byte and a version-0 subclass.
 * The subclass holds the block's header bytes, its checksums and a list of decoded device
 * settings. It is built from the block's card start address and exposes absolute addresses for
 * each header field and for the 16-byte data area, so a reader can fetch raw values and store them
 * in the properties. Settings are kept in a list keyed by setting type, with lookup,
 * existence-test and add-if-absent helpers. ToXml renders the header values and every setting for
 * debug output.
 */
using System;
using System.Xml;
using Zentevik.Obtedex.TherapyDataContainers.Base;
using Zentevik.Obtedex.TherapyDataContainers.PTD;
using Encore.Logger;

namespace Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardBlocks
{
   #region CardPrescriptionBlock

   public class CardPrescriptionBlock : IDeviceDataFormat, IXmlDebug
   {
      /// <summary>
      /// The version is the block's first byte; the V0 fields follow from 1.
      /// </summary>
      public const int CPB_BLOCK_VERSION_OFFSET = 0;

      public CardPrescriptionBlock()
      {
      }

      public CardPrescriptionBlock(Byte cpbVersion)
      {
         this.CPBVersion = cpbVersion;
      }

      public virtual Byte CPBVersion { get; set; }

      #region IDeviceDataFormat members

      public FormatTypes Type { get { return FormatTypes.DATA_FORMAT; } }

      public virtual XmlNode ToXml(XmlDocument document)
      {
         XmlElement xelRoot = document.CreateElement("CardPrescriptionBlock");

         XmlElement xelCPBVersion = document.CreateElement("CPB_Version");
         XmlAttribute xattr = document.CreateAttribute("Value");
         xattr.Value = this.CPBVersion.ToString();
         xelCPBVersion.SetAttributeNode(xattr);
         xelRoot.AppendChild(xelCPBVersion);

         return xelRoot;
      }

      #endregion IDeviceDataFormat members
   }

   #endregion

   #region CardPrescriptionBlockV0

   public sealed class CardPrescriptionBlockV0 : CardPrescriptionBlock
   {
      /// <summary>
      /// Layout: type at 1, format code at 2, erase permission at 3, ready-for-use at 4, a 16-byte
      /// data area at 5-20 and the checksum at 21, so a V0 block is 22 bytes.
      /// </summary>
      private const int TYPE_OFFSET = 0x01;
      private const int FORMAT_CODE_OFFSET = TYPE_OFFSET + 1;
      private const int ERASE_PERMISSION_OFFSET = FORMAT_CODE_OFFSET + 1;
      private const int READY_FOR_USE_OFFSET = ERASE_PERMISSION_OFFSET + 1;
      private const int DATA_OFFSET = READY_FOR_USE_OFFSET + 1;
      private const int RECORDED_CHECKSUM_OFFSET = DATA_OFFSET + 16;

      private UInt32 startingPositionOfBlock;
      DataContainerList<DeviceSetting> prescriptionSettings;

      /// <summary>
      /// The settings list starts empty, and the header and checksum bytes stay 0 until assigned.
      /// </summary>
      public CardPrescriptionBlockV0(UInt32 StartingPositionOfBlock)
      {
         prescriptionSettings = new DataContainerList<DeviceSetting>();
         startingPositionOfBlock = StartingPositionOfBlock;
      }

      public UInt32 PrescriptionTypeOffset { get { return TYPE_OFFSET + this.startingPositionOfBlock; } }

      public UInt32 FormatCodeOffset { get { return FORMAT_CODE_OFFSET + this.startingPositionOfBlock; } }

      public UInt32 ErasePermissionOffset { get { return ERASE_PERMISSION_OFFSET + this.startingPositionOfBlock; } }

      public UInt32 ReadyForUseOffset { get { return READY_FOR_USE_OFFSET + this.startingPositionOfBlock; } }

      public UInt32 DataOffset { get { return DATA_OFFSET + this.startingPositionOfBlock; } }

      /// <summary>
      /// For example, a block at 0x200 puts its checksum at 0x200 + 21 = 0x215.
      /// </summary>
      public UInt32 RecordedChecksumOffset { get { return RECORDED_CHECKSUM_OFFSET + this.startingPositionOfBlock; } }

      /// <summary>
      /// Fixed at 0; assignments through the base property are dropped.
      /// </summary>
      public override Byte CPBVersion { get { return 0; } set { } }
      public Byte PrescrType { get; set; }
      public Byte FormatCode { get; set; }
      public Byte ErasePermission { get; set; }
      public Byte ReadyForUse { get; set; }
      public DataContainerList<DeviceSetting> PrescriptionSettings { get { return prescriptionSettings; } }
      public Byte RecordedChecksum { get; set; }
      public Byte ComputedChecksum { get; set; }

      /// <summary>
      /// A linear scan compares each setting's ID with the type's integer value and returns the
      /// first match, or null when none is found.
      /// </summary>
      public DeviceSetting GetDeviceSetting(DeviceSettingType deviceSettingType)
      {
         DeviceSetting foundSetting = null;

         foreach (DeviceSetting currentDeviceSetting in PrescriptionSettings)
         {
            if (currentDeviceSetting.ID == (Int32)deviceSettingType)
            {
               foundSetting = currentDeviceSetting;
               break;
            }
         }

         return foundSetting;
      }

      /// <summary>
      /// Same scan as GetDeviceSetting, reporting only whether a match exists.
      /// </summary>
      public Boolean HasDeviceSetting(DeviceSettingType deviceSettingType)
      {
         Boolean foundSetting = false;

         foreach (DeviceSetting currentDeviceSetting in PrescriptionSettings)
         {
            if (currentDeviceSetting.ID == (Int32)deviceSettingType)
            {
               foundSetting = true;
               break;
            }
         }

         return foundSetting;
      }

      /// <summary>
      /// Wraps the type and value in a new DeviceSetting and passes it through the duplicate check
      /// below.
      /// </summary>
      public void AddDeviceSetting(DeviceSettingType deviceSettingType, object deviceSettingValue)
      {
         DeviceSetting newSetting = new DeviceSetting((Int32)deviceSettingType, deviceSettingValue);
         AddDeviceSetting(newSetting);
      }

      /// <summary>
      /// A duplicate type is skipped without error, so the first setting added for a type wins and
      /// later ones are dropped.
      /// </summary>
      public void AddDeviceSetting(DeviceSetting deviceSetting)
      {
         if (HasDeviceSetting(deviceSetting.Type) == false)
         {
            PrescriptionSettings.Add(deviceSetting);
         }
      }

      public override XmlNode ToXml(XmlDocument document)
      {
         XmlNode root = base.ToXml(document);
         XmlElement node;

         node = document.CreateElement("RecordedChecksum");
         node.SetAttribute("Value", this.RecordedChecksum.ToString());
         root.AppendChild(node);

         node = document.CreateElement("ComputedChecksum");
         node.SetAttribute("Value", this.ComputedChecksum.ToString());
         root.AppendChild(node);

         node = document.CreateElement("PrescriptionType");
         node.SetAttribute("Value", this.PrescrType.ToString());
         root.AppendChild(node);

         node = document.CreateElement("PrescriptionFormatCode");
         node.SetAttribute("Value", this.FormatCode.ToString());
         root.AppendChild(node);

         node = document.CreateElement("ErasePermission");
         node.SetAttribute("Value", this.ErasePermission.ToString());
         root.AppendChild(node);

         node = document.CreateElement("PrescriptionReadyForUse");
         node.SetAttribute("Value", this.ReadyForUse.ToString());
         root.AppendChild(node);

         // Each setting becomes a child element named after its Type value.
         XmlElement settings = document.CreateElement("PrescriptionSetings");
         root.AppendChild(settings);
         foreach (DeviceSetting deviceSetting in PrescriptionSettings)
         {
            String valueText = String.Empty;
            // INT and LONG use the value's ToString. FLOAT unboxes to float, which needs the
            // stored object to be a boxed float, and formats with "F"; for example, 12.5 gives
            // "12.50" under a culture with two default decimals. Any other format type leaves the
            // Value attribute empty.
            switch (deviceSetting.ValueFormatType)
            {
               case ValueFormatTypes.INT:
                  valueText = deviceSetting.Value.ToString();
                  break;
               case ValueFormatTypes.LONG:
                  valueText = deviceSetting.Value.ToString();
                  break;
               case ValueFormatTypes.FLOAT:
                  valueText = ((float)deviceSetting.Value).ToString("F");
                  break;
            }
            node = document.CreateElement("" + deviceSetting.Type);
            node.SetAttribute("Value", valueText);
            settings.AppendChild(node);
         }

         return root;
      }
   }

   #endregion

}
