using System;

namespace Zentevik.Obtedex.TherapyDataContainers.Base
{
   #region DeviceDataFormatType

   /// <summary>
   /// Common base of the card and of its header blocks; it holds no members of its own.
   /// </summary>
   [Serializable]
   public abstract class DeviceDataFormatType
   {
   }

   #endregion

   #region Interfaces

   public interface IDeviceDataFormat
   {
      FormatTypes Type { get; }
   }

   /// <summary>
   /// Tells which kind of device the data came from, and whether it can be used as a source.
   /// </summary>
   public interface IDataSource
   {
      SourceCategories DataSourceCategory { get; set; }
      DeviceDataSource DataSource { get; set; }
      bool IsSourceAble();
   }

   public interface IVersionable
   {
      UInt32 Version { get; }
   }

   #endregion
}
