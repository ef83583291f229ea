/*
 * Wraps the card data block's layout version together with its questionnaire data, and derives
 * from that version alone the therapy category and device source of the card's data. Both
 * IDataSource properties are computed by switches on cdbVersion and ignore assignments, so the
 * version given to the constructor fixes them for the object's life. IsSourceAble is a separate
 * numeric range test on the same version. ToXml emits only the questionnaires under a
 * CardDataBlock element, and the session-related members return empty defaults that overrides can
 * replace.
 */
using System;
using System.Xml;
using Zentevik.Obtedex.TherapyDataContainers.Base;
using Zentevik.Obtedex.TherapyDataContainers.PTD;
using Encore.Logger;

namespace Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardBlocks
{
   #region CardDataBlock

   public class CardDataBlock : IDeviceDataFormat, IXmlDebug, IDataSource, IVersionable
   {
      protected UInt32 cdbVersion;
      QuestionnairesData fosqQuestionnaires;

      /// <summary>
      /// A null questionnaire argument is replaced with an empty QuestionnairesData, so FOSQs and
      /// ToXml never see null.
      /// </summary>
      public CardDataBlock(UInt32 CDBVersion, QuestionnairesData questionnaires)
      {
         cdbVersion = CDBVersion;
         fosqQuestionnaires = (questionnaires == null) ? new QuestionnairesData() : questionnaires;
      }

      public virtual UInt32 Version { get { return cdbVersion; } }

      /// <summary>
      /// The base returns null sessions and a zero invalid count; both are virtual, so overrides
      /// can supply parsed sessions and their count.
      /// </summary>
      public virtual TherapySessions TrendSessions { get { return null; } }

      public virtual Int32 InvalidSessionCount { get { return 0; } }

      public QuestionnairesData FOSQs { get { return fosqQuestionnaires; } }

      #region IDeviceDataFormat Members

      public FormatTypes Type { get { return FormatTypes.DATA_FORMAT; } }

      public virtual XmlNode ToXml(XmlDocument document)
      {
         // Only the questionnaires are serialized; the version number itself is not written.
         XmlElement xelRoot = document.CreateElement("CardDataBlock");

         xelRoot.AppendChild(fosqQuestionnaires.ToXml(document));

         return xelRoot;
      }

      #endregion

      #region IDataSource Members

      public SourceCategories DataSourceCategory
      {
         get
         {
            SourceCategories sourceData;
            // Several versions share one category, and any version not listed, including
            // UNSUPPORTED, falls to UNKNOWN.
            switch (cdbVersion)
            {
               case (UInt32)CDB_Versions.CDB_V1:
               case (UInt32)CDB_Versions.CDB_V2:
               case (UInt32)CDB_Versions.CDB_V4:
                  sourceData = SourceCategories.CPAP;
                  break;
               case (UInt32)CDB_Versions.CDB_V9:
                  sourceData = SourceCategories.BiLevel;
                  break;
               case (UInt32)CDB_Versions.CDB_V6:
               case (UInt32)CDB_Versions.CDB_V10:
               case (UInt32)CDB_Versions.CDB_V12:
               case (UInt32)CDB_Versions.CDB_V14:
                  sourceData = SourceCategories.CFlex;
                  break;
               case (UInt32)CDB_Versions.CDB_V3:
               case (UInt32)CDB_Versions.CDB_V7:
               case (UInt32)CDB_Versions.CDB_V8:
               case (UInt32)CDB_Versions.CDB_V13:
                  sourceData = SourceCategories.AutoSV;
                  break;
               default:
                  sourceData = SourceCategories.UNKNOWN;
                  break;
            }

            return sourceData;
         }
         // Assignments are discarded; the category is always recomputed from cdbVersion.
         set { }
      }
      public DeviceDataSource DataSource
      {
         get
         {
            DeviceDataSource deviceDataSource;
            // V1, V2 and V4 share one device source, while every other listed version gets its
            // own; unlisted versions yield UNKNOWN.
            switch (cdbVersion)
            {
               case (UInt32)CDB_Versions.CDB_V1:
               case (UInt32)CDB_Versions.CDB_V2:
               case (UInt32)CDB_Versions.CDB_V4:
                  deviceDataSource = DeviceDataSource.REMSTAR;
                  break;
               case (UInt32)CDB_Versions.CDB_V9:
                  deviceDataSource = DeviceDataSource.BiPAPAutoSV;
                  break;
               case (UInt32)CDB_Versions.CDB_V3:
                  deviceDataSource = DeviceDataSource.REMSTAR_AUTO;
                  break;
               case (UInt32)CDB_Versions.CDB_V7:
                  deviceDataSource = DeviceDataSource.REMSTAR_PRO;
                  break;
               case (UInt32)CDB_Versions.CDB_V8:
                  deviceDataSource = DeviceDataSource.REMSTAR_BiP;
                  break;
               case (UInt32)CDB_Versions.CDB_V6:
                  deviceDataSource = DeviceDataSource.BIPAP_ProAutoSV;
                  break;
               case (UInt32)CDB_Versions.CDB_V10:
                  deviceDataSource = DeviceDataSource.BIPAP_ProAutoSV_H6;
                  break;
               case (UInt32)CDB_Versions.CDB_V12:
                  deviceDataSource = DeviceDataSource.BIPAP_H6;
                  break;
               case (UInt32)CDB_Versions.CDB_V13:
                  deviceDataSource = DeviceDataSource.BIPAP_T30_T40;
                  break;
               case (UInt32)CDB_Versions.CDB_V14:
                  deviceDataSource = DeviceDataSource.REMSTAR_CHOICE_QUATRO;
                  break;
               default:
                  deviceDataSource = DeviceDataSource.UNKNOWN;
                  break;
            }
            return deviceDataSource;
         }

         // Ignored, like the category setter.
         set { }
      }

      public static TransportTypes TransportSource { get { return TransportTypes.PC_CARD; } }

      /// <summary>
      /// This is a numeric test on the raw enum values rather than on the switches above: the
      /// version must exceed UNSUPPORTED, must not exceed CDB_V14, and must not equal
      /// COMPLETEVERSION.
      /// </summary>
      public bool IsSourceAble()
      {
         return (cdbVersion > (UInt32)CDB_Versions.UNSUPPORTED && cdbVersion != (UInt32)CDB_Versions.COMPLETEVERSION && cdbVersion <= (UInt32)CDB_Versions.CDB_V14);
      }
      #endregion
   }

   #endregion


}
