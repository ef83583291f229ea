/*
 * Checks the card data block families (simple compliance, ventilator, sleep and smart-auto), the
 * base CardDataBlock and the detail block's control blocks. The tests pin down which version each
 * block reports and which session lists stay null or are replaced by empty ones. They also check
 * how InvalidSessionCount adds the two invalid lists, and that the XML dump leaves out null and
 * empty groups. ChildNames reduces a dump element to the ordered names of its children, so the
 * dumped groups can be compared as arrays.
 */
using System;
using System.Collections;
using System.Linq;
using System.Xml;
using Xunit;
using Zentevik.Obtedex.TherapyDataContainers.Base;
using Zentevik.Obtedex.TherapyDataContainers.PTD;
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.Common;
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardBlocks;
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardCDBlocks;
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardCDBlocks.SimpleComplianceCDB;
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardCDBlocks.VentilatorCDB;
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardCDBlocks.AdvancedCompliance;
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardCDBlocks.AdvancedCompliance.SleepCDB;
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardCDBlocks.AdvancedCompliance.SmartAutoCDB;

public class CardDataBlockTests
{
   /// <summary>
   /// The block keeps the list it was given, not a copy, reports the version passed in, and counts
   /// invalid sessions from the invalid list. The dump nests each list's own element, with its
   /// Count, inside a group element.
   /// </summary>
   [Fact]
   public void SimpleComplianceBlockHoldsItsSessionsAndDumpsThem()
   {
      TherapySessions sessions = new TherapySessions(InteractionTypes.RESIDENTIAL);
      sessions.Add(new RawSession(1, new ArrayList(new byte[] { 0x01 })));
      RawSessions invalid = new RawSessions(RawSessions.EventCodes.Invalid);
      invalid.AddSession(new RawSession(2, new ArrayList(new byte[] { 0xFF })));

      SimpleComplianceEventCDB cdb = new SimpleComplianceEventCDB((uint)CDB_Versions.CDB_V2, sessions, null, invalid);

      Assert.Same(sessions, cdb.TrendSessions);
      Assert.Equal(1, cdb.InvalidSessionCount);
      Assert.Equal(2u, cdb.Version);
      XmlNode log = cdb.ToXml(new XmlDocument())["SimpleComplianceEventLog"];
      Assert.Equal("2", log.Attributes["CDBVersion"].Value);
      Assert.Equal("1", log["TrendSessions"]["TherapySessions"].Attributes["Count"].Value);
      Assert.Equal("1", log["InvalidTrendSessions"]["RawSessions"].Attributes["Count"].Value);
   }

   /// <summary>
   /// A null trend list is replaced by an empty RESIDENTIAL one instead of staying null. With both
   /// lists empty the log element has no children, so empty groups are not dumped.
   /// </summary>
   [Fact]
   public void SimpleComplianceBlockWithoutSessionsGetsAnEmptyResidentialList()
   {
      SimpleComplianceEventCDB cdb = new SimpleComplianceEventCDB((uint)CDB_Versions.CDB_V1, null, null, new RawSessions(RawSessions.EventCodes.Invalid));

      Assert.Empty(cdb.TrendSessions);
      Assert.Equal("RESIDENTIAL", cdb.TrendSessions.ToXml(new XmlDocument()).Attributes["Type"].Value);
      Assert.Equal(0, cdb.InvalidSessionCount);
      Assert.False(cdb.ToXml(new XmlDocument())["SimpleComplianceEventLog"].HasChildNodes);
   }

   /// <summary>
   /// Ventilator blocks keep the version they are given: 6, 10 or 12. InvalidSessionCount adds both
   /// invalid lists, so 2 profile plus 1 trend gives 3. Trend lists passed as null stay null here,
   /// unlike in the simple compliance block. In the v3 dump the empty trend list and the empty
   /// invalid trend list are left out, leaving two groups.
   /// </summary>
   [Fact]
   public void VentilatorBlocksKeepTheirSessionsAndDumpOnlyFilledGroups()
   {
      TherapySessions profile = new TherapySessions(InteractionTypes.RESIDENTIAL);
      profile.Add(new RawSession(1, new ArrayList(new byte[] { 0x01 })));
      RawSessions invalidProfile = new RawSessions(RawSessions.EventCodes.Invalid);
      invalidProfile.AddSession(new RawSession(2, new ArrayList()));
      invalidProfile.AddSession(new RawSession(3, new ArrayList()));
      RawSessions invalidTrend = new RawSessions(RawSessions.EventCodes.Invalid);
      invalidTrend.AddSession(new RawSession(4, new ArrayList()));

      VentilatorCDB[] blocks =
      {
         new VentilatorCDBv1(6, profile, null, null, invalidProfile, invalidTrend),
         new VentilatorCDBv2(10, profile, null, null, invalidProfile, invalidTrend),
         new VentilatorCDBv3(12, profile, new TherapySessions(InteractionTypes.RESIDENTIAL), null, invalidProfile, new RawSessions(RawSessions.EventCodes.Invalid)),
      };

      Assert.Equal(new uint[] { 6, 10, 12 }, Array.ConvertAll(blocks, b => b.Version));
      Assert.Equal(3, blocks[0].InvalidSessionCount);
      Assert.Same(profile, blocks[1].ProfileSessions);
      Assert.Null(blocks[1].LongTermTrendSessions);
      Assert.Null(blocks[1].TrendSessions);

      XmlNode v1 = blocks[0].ToXml(new XmlDocument())["VentilatorCDB"];
      Assert.Equal(new[] { "ProfileSessions", "InvalidProfileSessions", "InvalidTrendSessions" }, ChildNames(v1));
      XmlNode v3 = blocks[2].ToXml(new XmlDocument())["VentilatorCDB"];
      Assert.Equal("12", v3.Attributes["CDBVersion"].Value);
      Assert.Equal(new[] { "ProfileSessions", "InvalidProfileSessions" }, ChildNames(v3));
   }

   /// <summary>
   /// In each of the three families a null invalid list counts as zero instead of throwing.
   /// </summary>
   [Fact]
   public void InvalidSessionCountTakesANullInvalidListAsEmpty()
   {
      Assert.Equal(0, new VentilatorCDBv1(6, null, null, null, null, null).InvalidSessionCount);
      Assert.Equal(0, new SleepXPaPCDBv1(7, null, null, null, null, null).InvalidSessionCount);
      Assert.Equal(0, new SimpleComplianceEventCDB(2, null, null, null).InvalidSessionCount);
   }

   /// <summary>
   /// Sleep and smart-auto blocks ignore the version passed in, 1, and report 7, 8, 13 and 3. Null
   /// profile and trend lists become empty lists typed SLEEP or SMARTAUTO, and the long-term trend
   /// list is the same instance as the trend list. The dump's CDBVersion attribute still shows the
   /// 1 passed in, and the invalid profile list, the only filled one, is the only group dumped.
   /// </summary>
   [Fact]
   public void SleepBlocksReportFixedVersionsAndEmptyListsOfTheirKind()
   {
      RawSessions invalidProfile = new RawSessions(RawSessions.EventCodes.Invalid);
      invalidProfile.AddSession(new RawSession(2, new ArrayList()));
      RawSessions invalidTrend = new RawSessions(RawSessions.EventCodes.Invalid);

      SleepDeviceCDB[] blocks =
      {
         new SleepXPaPCDBv1(1, null, null, null, invalidProfile, invalidTrend),
         new SleepXPaPCDBv2(1, null, null, null, invalidProfile, invalidTrend),
         new SleepXPaPCDBv3(1, null, null, null, invalidProfile, invalidTrend),
         new SmartAutoCPAPCDB(1, null, null, null, invalidProfile, invalidTrend),
      };

      Assert.Equal(new uint[] { 7, 8, 13, 3 }, Array.ConvertAll(blocks, b => b.Version));
      Assert.Equal(1, blocks[0].InvalidSessionCount);
      Assert.Empty(blocks[2].ProfileSessions);
      Assert.Same(blocks[2].LongTermTrendSessions, blocks[2].TrendSessions);
      Assert.Equal("SLEEP", blocks[1].TrendSessions.ToXml(new XmlDocument()).Attributes["Type"].Value);
      Assert.Equal("SMARTAUTO", blocks[3].ProfileSessions.ToXml(new XmlDocument()).Attributes["Type"].Value);

      XmlNode sleep = blocks[3].ToXml(new XmlDocument())["SleepDeviceCDB"];
      Assert.Equal("1", sleep.Attributes["CDBVersion"].Value);
      Assert.Equal(new[] { "InvalidProfileSessions" }, ChildNames(sleep));
   }

   /// <summary>
   /// Passing one filled list as both profile and trend dumps both groups, each holding that list's
   /// TherapySessions element with its RawSession children.
   /// </summary>
   [Fact]
   public void SleepBlockDumpsGivenSessions()
   {
      TherapySessions trend = new TherapySessions(InteractionTypes.SLEEP);
      trend.Add(new RawSession(1, new ArrayList(new byte[] { 0x01 })));

      XmlNode sleep = new SleepXPaPCDBv2(8, trend, trend, null, null, null).ToXml(new XmlDocument())["SleepDeviceCDB"];

      Assert.Equal(new[] { "ProfileSessions", "TrendSessions" }, ChildNames(sleep));
      Assert.Equal("RawSession", sleep["TrendSessions"]["TherapySessions"].FirstChild.Name);
   }

   /// <summary>
   /// FOSQs is an empty list when null is passed, and the given instance otherwise. The
   /// questionnaires are dumped directly under the outer CardDataBlock element, with a session's
   /// bytes as bracketed hex pairs. A plain CardDataBlock with no questionnaires still dumps a
   /// Count of 0.
   /// </summary>
   [Fact]
   public void QuestionnairesAreNeverNullAndAreDumpedWithTheBlock()
   {
      QuestionnairesData fosqs = new QuestionnairesData();
      fosqs.Add(new RawSession(1, new ArrayList(new byte[] { 0x02 })));

      Assert.Empty(new SmartAutoCPAPCDB(3, null, null, null, null, null).FOSQs);
      Assert.Same(fosqs, new VentilatorCDBv2(10, null, null, fosqs, null, null).FOSQs);

      XmlNode xml = new SleepXPaPCDBv1(7, null, null, fosqs, null, null).ToXml(new XmlDocument());
      Assert.Equal("CardDataBlock", xml.Name);
      Assert.Equal("1", xml["QuestionnairesData"].Attributes["Count"].Value);
      Assert.Equal("[02]", xml["QuestionnairesData"]["RawSession"]["Data"].Attributes["Value"].Value);
      Assert.Equal("0", new CardDataBlock(1, null).ToXml(new XmlDocument())["QuestionnairesData"].Attributes["Count"].Value);
   }

   /// <summary>
   /// All three control blocks are written through ICircularDataBlock and read back through their
   /// own members. The histogram block shows the written BeginData and BlockHiBoundary, but the
   /// test expects its EndData, read through the class, to stay 0.
   /// </summary>
   [Fact]
   public void DetailDataBlockControlBlocksAreCircularDataBlocks()
   {
      DetailDataBlock ddb = new DetailDataBlock();
      ddb.PCB = new SubControlBlock(DetailDataBlock.SubBlockType.profile);
      ddb.FCCB = new SubControlBlock(DetailDataBlock.SubBlockType.trend);
      ddb.HCB = new HistogramControlBlock();

      foreach (ICircularDataBlock block in new ICircularDataBlock[] { ddb.PCB, ddb.FCCB, ddb.HCB })
      {
         block.Valid = true;
         block.BeginData = 0x10;
         block.EndData = 0x20;
         block.BlockHiBoundary = 0x40;
      }

      Assert.Equal(0x20u, ((ICircularDataBlock)ddb.PCB).EndData);
      Assert.True(ddb.FCCB.Valid);
      Assert.Equal(0x10u, ddb.HCB.BeginData);
      Assert.Equal(0x40u, ddb.HCB.BlockHiBoundary);
      Assert.Equal(0u, ddb.HCB.EndData);
   }

   /// <summary>
   /// Returns the names of the direct children in document order, which Assert.Equal compares
   /// element by element.
   /// </summary>
   private static string[] ChildNames(XmlNode node)
   {
      return node.ChildNodes.Cast<XmlNode>().Select(n => n.Name).ToArray();
   }
}
