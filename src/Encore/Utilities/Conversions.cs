using System;

namespace Encore.Utilities
{
   #region Conversions

   public class Conversions
   {
      /// <summary>
      /// Reads the value as a C time: seconds since 1970-01-01 00:00:00 UTC.
      /// </summary>
      public static DateTime CtimeStructureToDateTime(UInt32 ctime)
      {
         return DateTime.UnixEpoch.AddSeconds(ctime);
      }
   }

   #endregion
}
