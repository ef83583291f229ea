/*
 * Card data block for a simple compliance event log, holding one list of therapy sessions and one
 * raw invalid-session list. The constructor turns a null session list into an empty
 * RESIDENTIAL-typed TherapySessions, so TrendSessions and Sessions always return the same non-null
 * object, while the invalid list is kept as given and may be null. Version reports the stored
 * cdbVersion rather than a fixed constant. ToXml nests a SimpleComplianceEventLog element in the
 * base node and adds trend and invalid sections only when they have entries.
 */
using System;
using System.Xml;
using Encore.Logger;
using Zentevik.Obtedex.TherapyDataContainers.PTD;
using Zentevik.Obtedex.TherapyDataContainers.Base;
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.ParserUtils;
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardBlocks;

namespace Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardCDBlocks.SimpleComplianceCDB
{
	/// <summary>
	/// Summary description for SimpleComplianceEventCDB.
	/// </summary>
	public class SimpleComplianceEventCDB : CardDataBlock, IXmlDebug
	{
        /// <summary>
        /// Private and set only in the constructor; both TrendSessions and Sessions return this one
        /// object.
        /// </summary>
        private TherapySessions complianceEventSessions;

        /// <summary>
        /// Protected, so derived classes can read it; may be null.
        /// </summary>
        protected RawSessions invalidSessions;

		public SimpleComplianceEventCDB(uint CDBVersion, TherapySessions sessions, QuestionnairesData questionnaires, RawSessions invalidSessions) 
            : base(CDBVersion, questionnaires)
		{
            // The RESIDENTIAL type is used only when the caller passes null; a supplied list keeps
            // its own type.
            complianceEventSessions = (sessions == null) 
                ? new TherapySessions(InteractionTypes.RESIDENTIAL)
                :sessions;

            this.invalidSessions = invalidSessions;
		}

        #region Abstract member implementations

        public override TherapySessions TrendSessions
        {
            get
            {
                return complianceEventSessions;
            }
        }

        /// <summary>
        /// With a non-null list of four invalid sessions this returns 4.
        /// </summary>
        public override int InvalidSessionCount
        {
            get
            {
                // A block built with a null invalid-session list has none.
                return (invalidSessions == null) ? 0 : invalidSessions.Count;
            }
        }
        #endregion

        #region Member Accessors
        
        /// <summary>
        /// Same object as TrendSessions, under a name without the trend meaning.
        /// </summary>
        public  TherapySessions Sessions
        {
            get
            {
                return complianceEventSessions;
            }
        }

        #endregion

        #region ISmartCardBlock Overridden members

        /// <summary>
        /// Returns the version passed to the constructor, so this block reports whatever the parser
        /// supplied.
        /// </summary>
        public override uint Version
        {
            get
            {
                return cdbVersion;
            }
        }
        #endregion

        #region IXmlDebug Members
        /// <summary>
        /// The base node is returned, with the SimpleComplianceEventLog element appended inside it.
        /// </summary>
        public override XmlNode ToXml(XmlDocument document)
        {
            XmlNode cardDataBlockPropertiesNode = base.ToXml(document);

            XmlElement complianceEventLogNode = document.CreateElement("SimpleComplianceEventLog");
            XmlAttribute cdbVersionAttrib = document.CreateAttribute("CDBVersion");
            cdbVersionAttrib.Value = cdbVersion.ToString();
            complianceEventLogNode.SetAttributeNode(cdbVersionAttrib);
            cardDataBlockPropertiesNode.AppendChild(complianceEventLogNode);

            // long term trend sessions
            if (complianceEventSessions != null && complianceEventSessions.Count > 0)
            {
                // Named TrendSessions to match the sleep and ventilator blocks, although this
                // block has only one session list.
                XmlNode trendSessionsNode = document.CreateElement("TrendSessions");
                trendSessionsNode.AppendChild(complianceEventSessions.ToXml(document));
                complianceEventLogNode.AppendChild(trendSessionsNode);
            }

            // invalid sessions
            if (invalidSessions != null && invalidSessions.Count > 0)
            {
                // The single invalid list is written under InvalidTrendSessions; there is no
                // profile counterpart in this block.
                XmlNode invalidTrendSessionsNode = document.CreateElement("InvalidTrendSessions");
                invalidTrendSessionsNode.AppendChild(invalidSessions.ToXml(document));
                complianceEventLogNode.AppendChild(invalidTrendSessionsNode);
            }

            return cardDataBlockPropertiesNode;
        }
        #endregion

        #region Member Accessors

        /// <summary>
        /// May return null when the block was built without an invalid list; InvalidSessionCount
        /// reports 0 in that case.
        /// </summary>
        public RawSessions InvalidSessions
        {
            get
            {
                return invalidSessions;
            }
        }
        #endregion
    }
}
