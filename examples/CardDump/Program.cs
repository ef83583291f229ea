/*
 * Builds a type-zero card in memory the way a reader would assemble one. Each of the five blocks
 * is created at its offset from the card's layout enum and given a few field values, then handed
 * to SmartCardTypeZero. The card's XML dump goes to standard output, followed by one line with the
 * source, category and source-ability the card reports. No card bytes are read; every value is set
 * by hand.
 */
using System;
using System.Collections;
using System.Xml;
using Zentevik.Obtedex.TherapyDataContainers.Base;
using Zentevik.Obtedex.TherapyDataContainers.PTD;
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard;
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardBlocks;
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardCDBlocks;
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardCDBlocks.SimpleComplianceCDB;

namespace CardDump
{
   /// <summary>
   /// Assembles a type-zero card from its five blocks, as a card reader would, and prints its XML
   /// dump and data source.
   /// </summary>
   public class Program
   {
      public static void Main()
      {
         CardInformationBlockV0 cib = new CardInformationBlockV0((UInt32)SmartCardTypeZero.blockLayoutOffsets.cardInformationBlock);
         // The information block's address table points to where the user ID block and the card
         // data block start in the same layout that places the other blocks.
         cib.StartAddrUIDB = (UInt32)SmartCardTypeZero.blockLayoutOffsets.userIDBlock;
         cib.StartAddrCDB = (UInt32)SmartCardTypeZero.blockLayoutOffsets.cardDataBlock;

         UserIDBlockV2 uidb = new UserIDBlockV2((UInt32)SmartCardTypeZero.blockLayoutOffsets.userIDBlock);
         uidb.PatientFName = "Jane";
         uidb.PatientLName = "Doe";

         CardPrescriptionBlockV0 cpb = new CardPrescriptionBlockV0((UInt32)SmartCardTypeZero.blockLayoutOffsets.cardPrescriptionBlock);
         cpb.AddDeviceSetting(DeviceSettingType.CPAPPressure, 10);
         cpb.AddDeviceSetting(DeviceSettingType.RampStartPressure, 4.5f);

         CardDataControlBlockV0 cdcb = new CardDataControlBlockV0((UInt32)SmartCardTypeZero.blockLayoutOffsets.cardDataControlBlock);
         // The control block records the same version that the data block below is built with,
         // narrowed to a byte.
         cdcb.CDBVersion = (Byte)CDB_Versions.CDB_V1;

         TherapySessions sessions = new TherapySessions(InteractionTypes.RESIDENTIAL);
         sessions.Add(new RawSession(1600000000, new ArrayList(new Byte[] { 0x01, 0x68, 0x10, 0x79 })));
         RawSessions invalidSessions = new RawSessions(RawSessions.EventCodes.Invalid);
         // The invalid session is stamped 86400 seconds after the valid one and goes into its own
         // list, which the data block keeps apart from the trend sessions.
         invalidSessions.AddSession(new RawSession(1600086400, new ArrayList(new Byte[] { 0xFF, 0xFF })));
         CardDataBlock cdb = new SimpleComplianceEventCDB((UInt32)CDB_Versions.CDB_V1, sessions, null, invalidSessions);

         SmartCardTypeZero card = new SmartCardTypeZero(cib, uidb, cpb, cdcb, cdb);

         XmlDocument document = new XmlDocument();
         // ToXml only creates the node with this document; appending it makes it the root, so Save
         // writes it.
         document.AppendChild(card.ToXml(document));
         document.Save(Console.Out);
         Console.WriteLine();
         Console.WriteLine("DataSource: " + card.DataSource + ", category: " + card.DataSourceCategory + ", source-able: " + card.IsSourceAble());
      }
   }
}
