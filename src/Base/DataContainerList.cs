using System;
using System.Collections.Generic;
using System.Xml;
using Encore.Logger;

namespace Zentevik.Obtedex.TherapyDataContainers.Base
{
   #region DataContainerList

   /// <summary>
   /// A plain list of the items a block holds, in the order they were added.
   /// </summary>
   public class DataContainerList<T> : List<T>
   {
      /// <summary>
      /// Dumps a list of IXmlDebug items as one element with a Count attribute that holds each
      /// item's own dump.
      /// </summary>
      protected XmlElement ItemsToXml(XmlDocument document, String elementName)
      {
         XmlElement xelRoot = document.CreateElement(elementName);
         xelRoot.SetAttribute("Count", this.Count.ToString());

         foreach (T item in this)
         {
            xelRoot.AppendChild(((IXmlDebug)item).ToXml(document));
         }

         return xelRoot;
      }
   }

   #endregion
}
