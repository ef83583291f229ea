namespace Zentevik.Obtedex.TherapyDataContainers.DataParsing.Common
{
   #region ICircularDataBlock

   /// <summary>
   /// A circular area of the card: its bounds, the pointers to where its data begins and ends,
   /// and whether it holds valid data.
   /// </summary>
   public interface ICircularDataBlock
   {
      bool Valid { get; set; }
      uint BeginData { get; set; }
      uint EndData { get; set; }
      uint BlockLoBoundary { get; set; }
      uint BlockHiBoundary { get; set; }
   }

   #endregion
}
