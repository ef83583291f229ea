/*
 * Abstract ventilator card data block plus three version classes that only pass their constructor
 * arguments through. Unlike SleepDeviceCDB, null session lists are not replaced: stSessions and
 * ltSessions are stored as given, so ProfileSessions, LongTermTrendSessions and TrendSessions can
 * return null. The long-term list lives in a field named complianceEventSessions. Version reports
 * the stored cdbVersion. InvalidSessionCount adds the two invalid lists, counting null as empty.
 * ToXml adds a VentilatorCDB element inside the base node, then the profile, invalid profile,
 * trend and invalid trend sections in that order, each only when its list is non-null and
 * non-empty.
 */
using System;
using System.Xml;

using Zentevik.Obtedex.TherapyDataContainers.Base;
using Zentevik.Obtedex.TherapyDataContainers.PTD;
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.ParserUtils;
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardBlocks;

namespace Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardCDBlocks.VentilatorCDB
{
	/// <summary>
	/// Summary description for VentilatorCDB.
	/// </summary>
	public abstract class VentilatorCDB : CardDataBlock
	{        
        /// <summary>
        /// Holds the ltSessions argument; LongTermTrendSessions and TrendSessions both return it.
        /// </summary>
        protected TherapySessions complianceEventSessions;
        /// <summary>
        /// Holds the stSessions argument; may be null.
        /// </summary>
        protected TherapySessions profileSessions;

        protected RawSessions invalidProfileSessions;        
        protected RawSessions invalidTrendSessions;

        /// <summary>
        /// Protected, so instances come only through the v1 to v3 classes; none of the four lists
        /// is defaulted here.
        /// </summary>
        protected VentilatorCDB( uint cdbVersion, TherapySessions stSessions, TherapySessions ltSessions, QuestionnairesData questionnaires,
                                    RawSessions invalidProfileSessions, RawSessions invalidTrendSessions) 
            : base(cdbVersion, questionnaires)
		{
            // ltSessions goes to the trend field and stSessions to the profile field; swapping
            // these two would swap the ProfileSessions and TrendSessions output.
            this.complianceEventSessions = ltSessions;
            this.profileSessions = stSessions;

            this.invalidProfileSessions = invalidProfileSessions;
            this.invalidTrendSessions = invalidTrendSessions;
		}

        #region Abstract Member implementations
        /// <summary>
        /// Returns the value given to the constructor, so v1, v2 and v3 report whatever the caller
        /// passed, not a per-class constant.
        /// </summary>
        public override uint Version
        {
            get
            {
                return cdbVersion;
            }
        }
        #endregion

        #region Member Accessors
        public  TherapySessions ProfileSessions
        {
            get { return profileSessions; }
        }

        public  TherapySessions LongTermTrendSessions
        {
            get { return complianceEventSessions; }
        }

        public RawSessions InvalidProfileSessions
        {
            get { return invalidProfileSessions; }
        }

        public RawSessions InvalidTrendSessions
        {
            get { return invalidTrendSessions; }
        }
        #endregion

        #region SmartCardBlock Overrides
        /// <summary>
        /// Unlike the sleep blocks, this can return null when the constructor received a null
        /// ltSessions.
        /// </summary>
        public override TherapySessions TrendSessions
        {
            get
            {
                return complianceEventSessions;
            }
        }

        /// <summary>
        /// Worked example: five invalid profile sessions and two invalid trend sessions give 7;
        /// five and null give 5.
        /// </summary>
        public override int InvalidSessionCount
        {
            get
            {
                // A null invalid list counts as empty.
                return (invalidProfileSessions == null ? 0 : invalidProfileSessions.Count)
                    + (invalidTrendSessions == null ? 0 : invalidTrendSessions.Count);
            }
        }
        #endregion

        #region IXmlDebug Members

        /// <summary>
        /// Returns the CardDataBlock node, with the VentilatorCDB element appended as a child.
        /// </summary>
        public override XmlNode ToXml(XmlDocument document)
        {
            XmlNode cardDataBlockPropertiesNode = base.ToXml(document);

            XmlElement ventilatorCDBNode = document.CreateElement("VentilatorCDB");
            XmlAttribute cdbVersionAttrib = document.CreateAttribute("CDBVersion");
            // Taken from the cdbVersion field, so it matches Version for these classes.
            cdbVersionAttrib.Value = cdbVersion.ToString();
            ventilatorCDBNode.SetAttributeNode(cdbVersionAttrib);
            cardDataBlockPropertiesNode.AppendChild(ventilatorCDBNode);

            // profile sessions
            if (profileSessions != null && profileSessions.Count > 0)
            {
                // The null test before this point matters here, because the constructor may leave
                // profileSessions null.
                XmlElement profileSessionsNode = document.CreateElement("ProfileSessions");
                profileSessionsNode.AppendChild(profileSessions.ToXml(document));
                ventilatorCDBNode.AppendChild( profileSessionsNode );
            }

            // invalid profile sessions
            if (invalidProfileSessions != null && invalidProfileSessions.Count > 0)
            {
                XmlNode invalidProfileSessionsNode = document.CreateElement("InvalidProfileSessions");
                invalidProfileSessionsNode.AppendChild(invalidProfileSessions.ToXml(document));
                ventilatorCDBNode.AppendChild(invalidProfileSessionsNode);
            }

            // long term trend sessions
            if (complianceEventSessions != null && complianceEventSessions.Count > 0)
            {
                // Long-term sessions appear under TrendSessions, the same element name the sleep
                // blocks use.
                XmlElement trendSessionsNode = document.CreateElement("TrendSessions");
                trendSessionsNode.AppendChild(complianceEventSessions.ToXml(document));
                ventilatorCDBNode.AppendChild( trendSessionsNode );
            }

            // invalid long term trend sessions
            if (invalidTrendSessions != null && invalidTrendSessions.Count > 0)
            {
                XmlNode invalidTrendSessionsNode = document.CreateElement("InvalidTrendSessions");
                invalidTrendSessionsNode.AppendChild(invalidTrendSessions.ToXml(document));
                ventilatorCDBNode.AppendChild(invalidTrendSessionsNode);
            }

            return cardDataBlockPropertiesNode;
        }
        #endregion                
    }

    /// <summary>
    /// Adds nothing; every behaviour comes from VentilatorCDB, and the class only differs by type.
    /// </summary>
    public class VentilatorCDBv1 : VentilatorCDB
    {
        public VentilatorCDBv1(uint CDBVersion, TherapySessions stSessions, TherapySessions ltSessions, 
                                    QuestionnairesData questionnaires, RawSessions invalidProfileSessions, 
                                        RawSessions invalidTrendSessions)
            : base(CDBVersion, stSessions, ltSessions, questionnaires, invalidProfileSessions, invalidTrendSessions)
        {
        }
    }

    /// <summary>
    /// Same as VentilatorCDBv1, differing only by type.
    /// </summary>
    public class VentilatorCDBv2 : VentilatorCDB
    {   
        public VentilatorCDBv2(uint CDBVersion, TherapySessions stSessions, TherapySessions ltSessions,
                                    QuestionnairesData questionnaires, RawSessions invalidProfileSessions,
                                        RawSessions invalidTrendSessions)
            : base(CDBVersion, stSessions, ltSessions, questionnaires, invalidProfileSessions, invalidTrendSessions)
        {
        }
    }

    /// <summary>
    /// Same as VentilatorCDBv1, differing only by type.
    /// </summary>
    public class VentilatorCDBv3 : VentilatorCDB
    {
        public VentilatorCDBv3(uint CDBVersion, TherapySessions stSessions, TherapySessions ltSessions,
                                    QuestionnairesData questionnaires, RawSessions invalidProfileSessions, 
                                        RawSessions invalidTrendSessions)
            : base(CDBVersion, stSessions, ltSessions, questionnaires, invalidProfileSessions, invalidTrendSessions)
        {
        }
    }
}
