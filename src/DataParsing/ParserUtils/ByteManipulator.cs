using System.Collections;

namespace Zentevik.Obtedex.TherapyDataContainers.DataParsing.ParserUtils
{
   #region ByteManipulator

   /// <summary>
   /// Reads values from a list of bytes; multi-byte values are high byte first. The callers check
   /// the bounds.
   /// </summary>
   public class ByteManipulator
   {
      /// <summary>
      /// Returns size bits of the byte at index, starting at bitStart; bit 0 is the least
      /// significant bit.
      /// </summary>
      public static uint ExtractBits(ArrayList data, int index, int bitStart, int size)
      {
         return (uint)(((byte)data[index] >> bitStart) & ((1 << size) - 1));
      }

      public uint TwoByte(ArrayList data, int index)
      {
         return (uint)(((byte)data[index] << 8) | (byte)data[index + 1]);
      }

      public static ulong sevenByte(ArrayList data, int index)
      {
         ulong value = 0;
         for (int i = index; i < index + 7; i++)
         {
            value = (value << 8) | (byte)data[i];
         }
         return value;
      }

      /// <summary>
      /// The bytes are copied, so the new list does not change with the one it came from.
      /// </summary>
      public static ArrayList eightByte(ArrayList data, int index)
      {
         return new ArrayList(data.GetRange(index, 8));
      }

      public static ArrayList nineByte(ArrayList data, int index)
      {
         return new ArrayList(data.GetRange(index, 9));
      }
   }

   #endregion
}
