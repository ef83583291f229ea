using System;

namespace Zentevik.Obtedex.TherapyDataContainers.Base
{
   #region DeviceSettingType

   /// <summary>
   /// The settings a prescription holds; a setting's ID is the number of its type, and the name
   /// is written as an XML element name.
   /// </summary>
   public enum DeviceSettingType
   {
      CPAPPressure,
      RampStartPressure,
      RampTime,
      FlexSetting
   }

   /// <summary>
   /// The format of a setting's value; OTHER stands for any value that is not an int, a long or a
   /// float.
   /// </summary>
   public enum ValueFormatTypes
   {
      INT,
      LONG,
      FLOAT,
      OTHER
   }

   #endregion

   #region DeviceSetting

   public class DeviceSetting
   {
      public DeviceSetting(Int32 id, object value)
      {
         this.ID = id;
         this.Value = value;
      }

      public Int32 ID { get; private set; }

      public object Value { get; private set; }

      public DeviceSettingType Type { get { return (DeviceSettingType)ID; } }

      /// <summary>
      /// Follows the type of the boxed value.
      /// </summary>
      public ValueFormatTypes ValueFormatType
      {
         get
         {
            if (Value is Int32)
               return ValueFormatTypes.INT;
            if (Value is Int64)
               return ValueFormatTypes.LONG;
            if (Value is Single)
               return ValueFormatTypes.FLOAT;
            return ValueFormatTypes.OTHER;
         }
      }
   }

   #endregion
}
