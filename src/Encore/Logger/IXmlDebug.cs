using System.Xml;

namespace Encore.Logger
{
   #region IXmlDebug

   /// <summary>
   /// Anything that can dump itself as an XML node of the given document for debugging.
   /// </summary>
   public interface IXmlDebug
   {
      XmlNode ToXml(XmlDocument document);
   }

   #endregion
}
