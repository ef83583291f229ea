namespace Zentevik.Obtedex.TherapyDataContainers.Base
{
   #region Enums

   public enum FormatTypes
   {
      DATA_FORMAT
   }

   public enum TransportTypes
   {
      PC_CARD
   }

   /// <summary>
   /// UNKNOWN comes first, so it is the value of a category never set.
   /// </summary>
   public enum SourceCategories
   {
      UNKNOWN,
      CPAP,
      BiLevel,
      CFlex,
      AutoSV
   }

   /// <summary>
   /// UNKNOWN comes first, so it is the value of a data source never set.
   /// </summary>
   public enum DeviceDataSource
   {
      UNKNOWN,
      REMSTAR,
      REMSTAR_AUTO,
      REMSTAR_PRO,
      REMSTAR_BiP,
      BiPAPAutoSV,
      BIPAP_ProAutoSV,
      BIPAP_ProAutoSV_H6,
      BIPAP_H6,
      BIPAP_T30_T40,
      REMSTAR_CHOICE_QUATRO
   }

   /// <summary>
   /// Card data block versions; each CDB_Vn is n, UNSUPPORTED lies below them all and
   /// COMPLETEVERSION after the last.
   /// </summary>
   public enum CDB_Versions : uint
   {
      UNSUPPORTED = 0,
      CDB_V1 = 1,
      CDB_V2 = 2,
      CDB_V3 = 3,
      CDB_V4 = 4,
      CDB_V6 = 6,
      CDB_V7 = 7,
      CDB_V8 = 8,
      CDB_V9 = 9,
      CDB_V10 = 10,
      CDB_V12 = 12,
      CDB_V13 = 13,
      CDB_V14 = 14,
      COMPLETEVERSION = 15
   }

   public enum SessionErrorStatus
   {
      NO_ERROR
   }

   #endregion
}
