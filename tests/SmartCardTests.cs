/*
 * Checks SmartCardTypeZero's whole-card dump and how the card and its data block report their
 * source. The tests cover the dump's header and block order, empty elements for null blocks, the
 * mapping from data block version to source category and device source, and when a card counts as
 * source-able.
 */
using System.Linq;
using System.Xml;
using Xunit;
using Zentevik.Obtedex.TherapyDataContainers.Base;
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard;
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardBlocks;

public class SmartCardTests
{
   /// <summary>
   /// The dump starts with two header elements, the quoted brand and card type 0, then one element
   /// per block in card order. Each block dumps its own version inside its element.
   /// </summary>
   [Fact]
   public void WholeCardDumpHasHeaderThenFiveBlocksInCardOrder()
   {
      SmartCardTypeZero card = new SmartCardTypeZero(
         new CardInformationBlockV0((uint)SmartCardTypeZero.blockLayoutOffsets.cardInformationBlock),
         new UserIDBlockV2((uint)SmartCardTypeZero.blockLayoutOffsets.userIDBlock),
         new CardPrescriptionBlockV0((uint)SmartCardTypeZero.blockLayoutOffsets.cardPrescriptionBlock),
         new CardDataControlBlockV0((uint)SmartCardTypeZero.blockLayoutOffsets.cardDataControlBlock),
         new CardDataBlock((uint)CDB_Versions.CDB_V1, null));

      XmlNode xml = card.ToXml(new XmlDocument());

      Assert.Equal("SmartCard", xml.Name);
      Assert.Equal(new[] { "RI_Brand", "CardType", "CardInformationBlock", "UserIDBlock", "CardPrescriptionBlock", "CardDataControlBlock", "CardDataBlock" },
         xml.ChildNodes.Cast<XmlNode>().Select(n => n.Name));
      Assert.Equal("'RI'", xml["RI_Brand"].GetAttribute("Value"));
      Assert.Equal("0", xml["CardType"].GetAttribute("Value"));
      Assert.Equal("0", xml["CardInformationBlock"]["CardVersion"].GetAttribute("Value"));
      Assert.Equal("2", xml["UserIDBlock"]["UIDB_Version"].GetAttribute("Value"));
   }

   /// <summary>
   /// Null blocks still give an element each, so the count stays 7; after the two header elements,
   /// every block element has no children.
   /// </summary>
   [Fact]
   public void NullBlocksAreDumpedAsEmptyElements()
   {
      XmlNode xml = new SmartCardTypeZero(null, null, null, null, null).ToXml(new XmlDocument());

      Assert.Equal(7, xml.ChildNodes.Count);
      foreach (XmlNode block in xml.ChildNodes.Cast<XmlNode>().Skip(2))
      {
         Assert.False(block.HasChildNodes);
      }
   }

   /// <summary>
   /// The source set on the card is not what it reports: the card answers with its data block's
   /// category and source for version 9 and is source-able.
   /// </summary>
   [Fact]
   public void CardTakesItsSourceFromItsDataBlock()
   {
      CardDataBlock cdb = new CardDataBlock((uint)CDB_Versions.CDB_V9, null);
      SmartCardTypeZero card = new SmartCardTypeZero(null, null, null, null, cdb);
      card.DataSource = DeviceDataSource.REMSTAR;

      Assert.Equal(SourceCategories.BiLevel, card.DataSourceCategory);
      Assert.Equal(DeviceDataSource.BiPAPAutoSV, card.DataSource);
      Assert.True(card.IsSourceAble());
   }

   /// <summary>
   /// Each listed version maps to its own category and source, and every such block is source-able.
   /// </summary>
   [Theory]
   [InlineData(CDB_Versions.CDB_V2, SourceCategories.CPAP, DeviceDataSource.REMSTAR)]
   [InlineData(CDB_Versions.CDB_V3, SourceCategories.AutoSV, DeviceDataSource.REMSTAR_AUTO)]
   [InlineData(CDB_Versions.CDB_V7, SourceCategories.AutoSV, DeviceDataSource.REMSTAR_PRO)]
   [InlineData(CDB_Versions.CDB_V8, SourceCategories.AutoSV, DeviceDataSource.REMSTAR_BiP)]
   [InlineData(CDB_Versions.CDB_V13, SourceCategories.AutoSV, DeviceDataSource.BIPAP_T30_T40)]
   [InlineData(CDB_Versions.CDB_V6, SourceCategories.CFlex, DeviceDataSource.BIPAP_ProAutoSV)]
   [InlineData(CDB_Versions.CDB_V10, SourceCategories.CFlex, DeviceDataSource.BIPAP_ProAutoSV_H6)]
   [InlineData(CDB_Versions.CDB_V12, SourceCategories.CFlex, DeviceDataSource.BIPAP_H6)]
   [InlineData(CDB_Versions.CDB_V14, SourceCategories.CFlex, DeviceDataSource.REMSTAR_CHOICE_QUATRO)]
   public void EachKnownVersionMapsToItsCategoryAndSource(CDB_Versions version, SourceCategories category, DeviceDataSource source)
   {
      CardDataBlock cdb = new CardDataBlock((uint)version, null);

      Assert.Equal(category, cdb.DataSourceCategory);
      Assert.Equal(source, cdb.DataSource);
      Assert.True(cdb.IsSourceAble());
   }

   /// <summary>
   /// Versions 0, 15 and 16 (version 14 plus 2) all map to UNKNOWN for both values and are not
   /// source-able.
   /// </summary>
   [Theory]
   [InlineData((uint)CDB_Versions.UNSUPPORTED)]
   [InlineData((uint)CDB_Versions.COMPLETEVERSION)]
   [InlineData((uint)CDB_Versions.CDB_V14 + 2)]
   public void VersionsOutsideTheKnownRangeAreNotSourceAble(uint version)
   {
      CardDataBlock cdb = new CardDataBlock(version, null);

      Assert.Equal(SourceCategories.UNKNOWN, cdb.DataSourceCategory);
      Assert.Equal(DeviceDataSource.UNKNOWN, cdb.DataSource);
      Assert.False(cdb.IsSourceAble());
   }

   /// <summary>
   /// A base card starts with the UNKNOWN source, the enum's first value, and becomes source-able
   /// once a known source is set.
   /// </summary>
   [Fact]
   public void BaseCardIsSourceAbleOnlyOnceItsSourceIsSet()
   {
      SmartCardBase card = new SmartCardBase(SmartCardBase.EXPECTED_RI_BRAND);
      Assert.False(card.IsSourceAble());

      card.DataSource = DeviceDataSource.REMSTAR;
      Assert.True(card.IsSourceAble());
   }
}
