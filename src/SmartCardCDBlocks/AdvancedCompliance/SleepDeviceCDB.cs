/*
 * Shared base for sleep and SmartAuto card data blocks. It holds a short-term profile session
 * list, a long-term trend session list and two raw lists of sessions judged invalid, and subclass
 * constructors assign all four. It meets CardDataBlock's TrendSessions and InvalidSessionCount
 * using the long-term list and the sum of the invalid counts, and exposes each list read-only.
 * ToXml extends the node built by CardDataBlock with a SleepDeviceCDB element, then adds a wrapped
 * element for each session list that is non-null and non-empty, in a fixed order.
 */
using System.Xml;

using Encore.Logger;
using Zentevik.Obtedex.TherapyDataContainers.PTD;
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardBlocks;

namespace Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardCDBlocks.AdvancedCompliance
{
	/// <summary>
	/// Summary description for SleepDeviceCDB.
	/// </summary>
	public abstract class SleepDeviceCDB : CardDataBlock, IXmlDebug
	{    
        /// <summary>
        /// Assigned only by subclass constructors; stays null between this constructor and the
        /// subclass's assignments.
        /// </summary>
        protected TherapySessions profileSessions;
        /// <summary>
        /// One object backs both TrendSessions and LongTermTrendSessions, so the two always return
        /// the same list.
        /// </summary>
        protected TherapySessions longTermTrendSessions;

        /// <summary>
        /// Invalid session lists are stored as passed in and may be null; InvalidSessionCount counts
        /// a null list as empty.
        /// </summary>
        protected RawSessions invalidProfileSessions;
        protected RawSessions invalidTrendSessions;

		/// <summary>
		/// Only passes the version and questionnaires to CardDataBlock; the subclass constructor
		/// must fill the session fields afterwards or they stay null.
		/// </summary>
		public SleepDeviceCDB(uint CDBVersion, QuestionnairesData questionnaires) 
            : base(CDBVersion, questionnaires)
        {
        }

        #region Abstract Members implementation

        /// <summary>
        /// The trend view CardDataBlock asks for is the long-term list, not the profile list.
        /// </summary>
        public override TherapySessions TrendSessions
        {
            get
            {
                return longTermTrendSessions;
            }
        }

        /// <summary>
        /// Worked example: three invalid profile sessions and a null trend list give 3 + 0 = 3.
        /// </summary>
        public override int InvalidSessionCount
        {
            get
            {
                // A list left null by the constructor counts as empty.
                return (invalidProfileSessions == null ? 0 : invalidProfileSessions.Count)
                    + (invalidTrendSessions == null ? 0 : invalidTrendSessions.Count);
            }
        }

        #endregion

        #region Member Accessors

        public TherapySessions ProfileSessions
        {
            get
            {
                return profileSessions;
            }
        }
        
        public TherapySessions LongTermTrendSessions
        {
            get
            {
                return longTermTrendSessions;
            }
        }
        
        public RawSessions InvalidProfileSessions
        {
            get
            {
                return invalidProfileSessions;
            }
        }

        public RawSessions InvalidTrendSessions
        {
            get
            {
                return invalidTrendSessions;
            }
        }

        #endregion

        #region IXmlDebug Members

        /// <summary>
        /// Returns the node built by base.ToXml rather than a new element, so the SleepDeviceCDB
        /// element ends up nested inside the CardDataBlock output the caller receives.
        /// </summary>
        public override XmlNode ToXml(XmlDocument document)
        {
            XmlNode cardDataBlockPropertiesNode = base.ToXml(document);

            XmlElement sleepDeviceCDBNode = document.CreateElement("SleepDeviceCDB");
            XmlAttribute cdbVersionAttrib = document.CreateAttribute("CDBVersion");
            // Written from the cdbVersion field, not from Version, which the sleep subclasses
            // override with fixed constants, so the two can differ.
            cdbVersionAttrib.Value = cdbVersion.ToString();
            sleepDeviceCDBNode.SetAttributeNode(cdbVersionAttrib);
            cardDataBlockPropertiesNode.AppendChild(sleepDeviceCDBNode);

            // profile sessions
            if (profileSessions != null && profileSessions.Count > 0)
            {
                // The wrapper holds whatever TherapySessions.ToXml returns; because the block is
                // skipped when the list is empty, an empty list and a missing list give the same
                // XML.
                XmlNode profileSessionsNode = document.CreateElement("ProfileSessions");
                profileSessionsNode.AppendChild(profileSessions.ToXml(document));
                sleepDeviceCDBNode.AppendChild(profileSessionsNode);
            }

            // invalid profile sessions
            if (invalidProfileSessions != null && invalidProfileSessions.Count > 0)
            {
                // Raw invalid sessions are written through RawSessions.ToXml, producing a Count
                // attribute and one RawSession element each.
                XmlNode invalidProfileSessionsNode = document.CreateElement("InvalidProfileSessions");
                invalidProfileSessionsNode.AppendChild(invalidProfileSessions.ToXml(document));
                sleepDeviceCDBNode.AppendChild(invalidProfileSessionsNode);
            }            

            // long term trend sessions
            if (longTermTrendSessions != null && longTermTrendSessions.Count > 0)
            {
                // The element is named TrendSessions although the field is longTermTrendSessions,
                // matching the names the ventilator and compliance blocks use.
                XmlNode trendSessionsNode = document.CreateElement("TrendSessions");
                trendSessionsNode.AppendChild(longTermTrendSessions.ToXml(document));
                sleepDeviceCDBNode.AppendChild(trendSessionsNode);
            }

            // invalid long term trend sessions
            if (invalidTrendSessions != null && invalidTrendSessions.Count > 0)
            {
                XmlNode invalidTrendSessionsNode = document.CreateElement("InvalidTrendSessions");
                invalidTrendSessionsNode.AppendChild(invalidTrendSessions.ToXml(document));
                sleepDeviceCDBNode.AppendChild(invalidTrendSessionsNode);
            }

            // Child elements appear in this order: SleepDeviceCDB, then profile, invalid profile,
            // trend and invalid trend sections as each applies.
            return cardDataBlockPropertiesNode;
        }

        #endregion
    }
}
