using System.Xml;
using Encore.Logger;
using Zentevik.Obtedex.TherapyDataContainers.Base;

namespace Zentevik.Obtedex.TherapyDataContainers.PTD
{
   #region InteractionTypes

   public enum InteractionTypes
   {
      RESIDENTIAL,
      SLEEP,
      SMARTAUTO
   }

   #endregion

   #region TherapySessions

   /// <summary>
   /// The sessions of one interaction type, each one an IXmlDebug item such as a RawSession.
   /// </summary>
   public class TherapySessions : DataContainerList<IXmlDebug>, IXmlDebug
   {
      private InteractionTypes interactionType;

      public TherapySessions(InteractionTypes type)
      {
         interactionType = type;
      }

      public XmlNode ToXml(XmlDocument document)
      {
         XmlElement xelRoot = ItemsToXml(document, "TherapySessions");
         xelRoot.SetAttribute("Type", interactionType.ToString());
         return xelRoot;
      }
   }

   #endregion

   #region QuestionnairesData

   /// <summary>
   /// The card's FOSQ questionnaires, each one an IXmlDebug item such as a RawSession.
   /// </summary>
   public class QuestionnairesData : DataContainerList<IXmlDebug>, IXmlDebug
   {
      public XmlNode ToXml(XmlDocument document)
      {
         return ItemsToXml(document, "QuestionnairesData");
      }
   }

   #endregion
}
