/*
 * Typed, ordered collection of RawSession records, tagged with an EventCodes value fixed at
 * construction. Sessions are added in order and removed by reference. Enumeration hands out the
 * inner ArrayList enumerator, and ToXml writes a Count attribute followed by each session's XML in
 * insertion order.
 */
using System;
using System.Xml;
using System.Collections;

using Encore.Logger;
using Zentevik.Obtedex.TherapyDataContainers.PTD;

namespace Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardCDBlocks
{
	/// <summary>
	/// Summary description for RawSessions.
	/// </summary>
	public class RawSessions : IEnumerable, IXmlDebug
	{
        /// <summary>
        /// Byte-sized codes; the numbering skips 5, and 0xff is set apart as Invalid.
        /// </summary>
        public enum EventCodes : byte
        {
            basicCompliance             = 1,
            fosq                        = 2,
            smartAutoCPAPProfile        = 3,
            smartAutoCPAPTrend          = 4,
            ventilatorProfile           = 6,
            ventilatorCompliance        = 7,
            sleepProfile                = 8,
            sleepTrend                  = 9,
            sleepProfile2               = 10,
            sleepTrend2                 = 11,
            ventilatorProfile2          = 12,
            ventilatorCompliance2       = 13,
            sleepProfile3               = 14,
            sleepTrend3                 = 15,
            ventilatorProfile3          = 16,
            ventilatorCompliance3       = 17,
            // 0xff is reserved for Invalid Session Values.
            Invalid                     = 0xff
        }

        /// <summary>
        /// Set once in the constructor; there is no setter, so a collection cannot change type
        /// later.
        /// </summary>
        private EventCodes      eventType;
        /// <summary>
        /// Untyped list; ToXml casts every element to RawSession, so only RawSession objects should
        /// be placed in it through AddSession.
        /// </summary>
        private ArrayList       sessions;

		public RawSessions(EventCodes type)
		{
            eventType = type;
            sessions = new ArrayList();
		}

        #region Member Accessors
        //
        //  Adds a RawSession Object to the Raw Sessions Collection
        //
        public void AddSession( RawSession session)
        {
            // No duplicate check: the same session added twice is counted twice and written twice
            // by ToXml.
            sessions.Add( session);      
        }

        //
        //  Removes a specific RawSession Object from the RawSessions
        //  collection
        //
        public void RemoveSession( RawSession session)
        {
            // RawSession does not override Equals, so matching is by reference; only the first
            // matching entry goes, and a session not in the list is ignored.
            if (sessions.Contains(session))
            { sessions.Remove( session); }
        }
        
        //
        //  Returns the number of RawSession Objects within the
        //  RawSessions Object
        //  
        public int Count
        {
            // Counts entries, including duplicates, not distinct sessions.
            get { return sessions.Count; }
        }

        //
        //  Returns the type of RawSession Objects within the
        //  Raw Sessions Collection
        //
        public EventCodes Type
        {
            get { return eventType; }
        }
        #endregion

        #region IEnumerable
        public  IEnumerator GetEnumerator()
        {
            // Returns the inner list's enumerator, so adding or removing sessions while
            // enumerating makes the next MoveNext throw InvalidOperationException.
            return sessions.GetEnumerator();
        }

        #endregion 

        #region IXmlDebug Members
        public System.Xml.XmlNode ToXml(System.Xml.XmlDocument document)
        {
            XmlElement rawSessionsNode = document.CreateElement("RawSessions");

            XmlAttribute countAttrib = document.CreateAttribute("Count");
            // Written before the children, so it always equals the number of RawSession elements
            // that follow.
            countAttrib.Value = sessions.Count.ToString();
            rawSessionsNode.SetAttributeNode(countAttrib);

            foreach (RawSession rawSession in sessions)
            {
                // Any element that is not a RawSession makes the foreach cast throw
                // InvalidCastException.
                XmlNode rawSessionNode = rawSession.ToXml( document);
                rawSessionsNode.AppendChild(rawSessionNode);
            }

            return rawSessionsNode;
        }
        #endregion
    }
}
