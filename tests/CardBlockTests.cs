/*
 * Checks the four header blocks on their own: where each places its fields relative to the offset
 * it is built at, the defaults it holds before any card bytes are read, and the names and values
 * of its XML dump. Each test builds one block, sets a field or two, and asserts offsets and dump
 * together.
 */
using System;
using System.Xml;
using Xunit;
using Zentevik.Obtedex.TherapyDataContainers.Base;
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard;
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardBlocks;

public class CardBlockTests
{
   /// <summary>
   /// Built at 0x20, the address table lies at fixed distances from it: 0x24 is base plus 4, 0x2E
   /// plus 14, 0x30 plus 16, 0x32 plus 18 and 0x34 plus 20. The dump shows RecordedChecksum under
   /// TargetChecksum, and EndAddrCDB, never set, as 0.
   /// </summary>
   [Fact]
   public void CardInformationBlockV0AddressTableFollowsItsPosition()
   {
      CardInformationBlockV0 cib = new CardInformationBlockV0(0x20);
      cib.StartAddrCDB = 178;
      cib.RecordedChecksum = 7;

      Assert.Equal(0x24u, cib.StartUIDBOffset);
      Assert.Equal(0x2Eu, cib.EndCDCBOffset);
      Assert.Equal(0x30u, cib.StartCDBOffset);
      Assert.Equal(0x32u, cib.EndCDBOffset);
      Assert.Equal(0x34u, cib.TargetChecksumOffset);

      XmlNode xml = cib.ToXml(new XmlDocument());
      Assert.Equal("CardInformationBlock", xml.Name);
      Assert.Equal("0", xml["CardVersion"].GetAttribute("Value"));
      Assert.Equal("7", xml["TargetChecksum"].GetAttribute("Value"));
      Assert.Equal("178", xml["StartAddrCDB"].GetAttribute("Value"));
      Assert.Equal("0", xml["EndAddrCDB"].GetAttribute("Value"));
   }

   /// <summary>
   /// The expected offsets are written as 21 plus a field distance, so the last name lies at 21 +
   /// 42 = 63 and the text data at 21 + 87 = 108. The checksum is the byte just before the
   /// prescription block starts, and fields never set are dumped with the value "empty".
   /// </summary>
   [Fact]
   public void UserIDBlockV2OffsetsAndDumpWithEmptyFields()
   {
      UserIDBlockV2 uidb = new UserIDBlockV2((uint)SmartCardTypeZero.blockLayoutOffsets.userIDBlock);
      uidb.PatientLName = "Doe";

      Assert.Equal(22u, uidb.PersonalIDOffset);
      Assert.Equal(21u + 0x2A, uidb.PatientLNameOffset);
      Assert.Equal(21u + 0x57, uidb.TextDataOffset);
      Assert.Equal((uint)SmartCardTypeZero.blockLayoutOffsets.cardPrescriptionBlock - 1, uidb.RecordedChecksumOffset);

      XmlNode xml = uidb.ToXml(new XmlDocument());
      Assert.Equal("2", xml["UIDB_Version"].GetAttribute("Value"));
      Assert.Equal("Doe", xml["PatientLastName"].GetAttribute("Value"));
      Assert.Equal("empty", xml["PatientFirstName"].GetAttribute("Value"));
      Assert.Equal("empty", xml["TextData"].GetAttribute("Value"));
   }

   /// <summary>
   /// The prescription block's checksum is the last byte before the data control block. Settings
   /// are looked up by type and dumped under PrescriptionSetings as elements named after their
   /// type, with an int and a long both written as plain digits.
   /// </summary>
   [Fact]
   public void PrescriptionBlockV0OffsetsAndSettingsDump()
   {
      CardPrescriptionBlockV0 cpb = new CardPrescriptionBlockV0((uint)SmartCardTypeZero.blockLayoutOffsets.cardPrescriptionBlock);
      cpb.AddDeviceSetting(DeviceSettingType.CPAPPressure, 10);
      cpb.AddDeviceSetting(DeviceSettingType.RampTime, 45L);

      Assert.Equal(142u, cpb.PrescriptionTypeOffset);
      Assert.Equal(146u, cpb.DataOffset);
      Assert.Equal((uint)SmartCardTypeZero.blockLayoutOffsets.cardDataControlBlock - 1, cpb.RecordedChecksumOffset);
      Assert.True(cpb.HasDeviceSetting(DeviceSettingType.RampTime));
      Assert.Equal(10, cpb.GetDeviceSetting(DeviceSettingType.CPAPPressure).Value);

      XmlNode settings = cpb.ToXml(new XmlDocument())["PrescriptionSetings"];
      Assert.Equal(2, settings.ChildNodes.Count);
      Assert.Equal("10", settings["CPAPPressure"].GetAttribute("Value"));
      Assert.Equal("45", settings["RampTime"].GetAttribute("Value"));
   }

   /// <summary>
   /// A second setting of a type already held is ignored, whichever overload adds it, so the first
   /// value, 10, stays; a type never added gives null.
   /// </summary>
   [Fact]
   public void FirstSettingOfATypeWinsAndAMissingOneIsNull()
   {
      CardPrescriptionBlockV0 cpb = new CardPrescriptionBlockV0(0);
      cpb.AddDeviceSetting(DeviceSettingType.CPAPPressure, 10);
      cpb.AddDeviceSetting(new DeviceSetting((int)DeviceSettingType.CPAPPressure, 12));

      Assert.Single(cpb.PrescriptionSettings);
      Assert.Equal(10, cpb.GetDeviceSetting(DeviceSettingType.CPAPPressure).Value);
      Assert.Null(cpb.GetDeviceSetting(DeviceSettingType.FlexSetting));
      Assert.False(cpb.HasDeviceSetting(DeviceSettingType.FlexSetting));
   }

   /// <summary>
   /// The expected float text is built with the same "F" format, so the test holds under any
   /// culture. A double falls under OTHER and is dumped with an empty Value.
   /// </summary>
   [Fact]
   public void FloatSettingsUseFFormatAndOtherFormatsAnEmptyValue()
   {
      CardPrescriptionBlockV0 cpb = new CardPrescriptionBlockV0(0);
      cpb.AddDeviceSetting(DeviceSettingType.RampStartPressure, 4.5f);
      cpb.AddDeviceSetting(DeviceSettingType.FlexSetting, 2.0);

      XmlNode settings = cpb.ToXml(new XmlDocument())["PrescriptionSetings"];
      Assert.Equal(4.5f.ToString("F"), settings["RampStartPressure"].GetAttribute("Value"));
      Assert.Equal(String.Empty, settings["FlexSetting"].GetAttribute("Value"));
   }

   /// <summary>
   /// From base 0x100 the fields lie at plus 1, 3, 6, 9, 12 and 14. Before any card bytes are read,
   /// the valid flag is 0, both data pointers are 0xFFFF and the version checksum is 0xFF; the dump
   /// writes these in decimal, as 65535 and 255.
   /// </summary>
   [Fact]
   public void DataControlBlockV0OffsetsMarkersAndDump()
   {
      CardDataControlBlockV0 cdcb = new CardDataControlBlockV0(0x100);

      Assert.Equal(0x101u, cdcb.CDBVersionOffset);
      Assert.Equal(0x103u, cdcb.ValidFlagOneOffset);
      Assert.Equal(0x106u, cdcb.TailPtrOneOffset);
      Assert.Equal(0x109u, cdcb.ValidFlagTwoOffset);
      Assert.Equal(0x10Cu, cdcb.TailPtrTwoOffset);
      Assert.Equal(0x10Eu, cdcb.RecordedChecksumTwoOffset);
      Assert.Equal(0, cdcb.ValidFlag);
      Assert.Equal(0xFFFFu, cdcb.BeginData);
      Assert.Equal(0xFFFFu, cdcb.EndData);
      Assert.Equal(0xFF, cdcb.RecordedVersionChecksum);

      cdcb.CDBVersion = 9;
      XmlNode xml = cdcb.ToXml(new XmlDocument());
      Assert.Equal("0", xml["CDCB_Version"].GetAttribute("Value"));
      Assert.Equal("9", xml["CDBVersion"].GetAttribute("Value"));
      Assert.Equal("65535", xml["HeadPointer"].GetAttribute("Value"));
      Assert.Equal("255", xml["RecordedVersionChecksum"].GetAttribute("Value"));
   }
}
