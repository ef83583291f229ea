/*
 * Holds the card-level header values read from a smart card, the 16-bit brand word and the card
 * type byte, and renders them as a SmartCard XML element for debug output. SmartcardBlockOffsets
 * gives where those header fields sit in the card image, and EXPECTED_RI_BRAND is a brand word
 * that callers can compare RIBrand against. Source category and device source are plain settable
 * properties here, and IsSourceAble only checks that a device source has been assigned.
 */
using System;
using System.Xml;

using Zentevik.Obtedex.TherapyDataContainers.PTD;
using Zentevik.Obtedex.TherapyDataContainers.Base;
using Encore.Logger;

namespace Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard
{
   #region SmartCardBase

   [Serializable]
   public class SmartCardBase : DeviceDataFormatType, IDeviceDataFormat, IXmlDebug, IDataSource
   {
      protected SourceCategories sourceCategory;
      protected DeviceDataSource deviceDataSource;

      public const UInt16 EXPECTED_RI_BRAND = 0x5249;

      /// <summary>
      /// The brand word takes bytes 0 and 1, so the type byte follows at 2 and the version at 3.
      /// </summary>
      public enum SmartcardBlockOffsets : ushort
      {
         brandID = 0x0000,
         cardType = 0x0002,
         cardVersion = 0x0003
      }

      public SmartCardBase() { }

      public SmartCardBase(UInt16 riBrand)
      {
         this.RIBrand = riBrand;
      }

      public SmartCardBase(UInt16 riBrand, byte cardType)
      {
         this.RIBrand = riBrand;
         this.CardType = cardType;
      }

      public virtual UInt16 RIBrand { get; set; }

      public virtual byte CardType { get; set; }

      public FormatTypes Type { get { return FormatTypes.DATA_FORMAT; } }

      public virtual SourceCategories DataSourceCategory { get; set; }
      public virtual DeviceDataSource DataSource { get; set; }

      public static TransportTypes TransportSource { get { return TransportTypes.PC_CARD; } }

      public virtual bool IsSourceAble()
      {
         return (DataSource != DeviceDataSource.UNKNOWN);
      }

      public virtual XmlNode ToXml(XmlDocument document)
      {
         XmlElement xelRoot = document.CreateElement("SmartCard");

         XmlElement xelRIBrand = document.CreateElement("RI_Brand");
         XmlAttribute xattr = document.CreateAttribute("Value");

         // The brand word is shown as two characters, high byte first, wrapped in single quotes;
         // for example 0x4142 becomes 'AB'.
         char ch1 = (char)(this.RIBrand >> 8);
         char ch2 = (char)(this.RIBrand & 0xFF);
         xattr.Value = "'" + ch1 + ch2 + "'";

         xelRIBrand.SetAttributeNode(xattr);
         xelRoot.AppendChild(xelRIBrand);

         XmlElement xelCardType = document.CreateElement("CardType");
         xattr = document.CreateAttribute("Value");
         xattr.Value = this.CardType.ToString();
         xelCardType.SetAttributeNode(xattr);
         xelRoot.AppendChild(xelCardType);

         return xelRoot;
      }
   }

   # endregion SmartCardBase
}
