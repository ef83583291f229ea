/*
 * Defines an abstract sleep-device card data block that makes sure the profile and long-term trend
 * session lists are never null, plus three concrete version classes that differ only in the number
 * their Version property reports. Each concrete constructor passes all its arguments unchanged to
 * SleepXPaPCDB. SleepXPaPCDB sends the version and questionnaires on to SleepDeviceCDB, then fills
 * the protected session fields that SleepDeviceCDB reads for its accessors, InvalidSessionCount
 * and ToXml. Version in each subclass returns a fixed CDB_Versions value, whatever CDBVersion
 * argument the caller gave.
 */
using System;

using Encore.Logger;
using Zentevik.Obtedex.TherapyDataContainers.Base;
using Zentevik.Obtedex.TherapyDataContainers.PTD;
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardBlocks;

namespace Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardCDBlocks.AdvancedCompliance.SleepCDB
{
	/// <summary>
	/// Summary description for SleepXPaPCDB.
	/// </summary>
    public abstract class SleepXPaPCDB : SleepDeviceCDB
    {
        /// <summary>
        /// Runs after SleepDeviceCDB's constructor, so the fields it assigns are already declared
        /// and still null. A null short-term list becomes an empty SLEEP-typed TherapySessions, so
        /// ProfileSessions never returns null for these classes.
        /// </summary>
        public SleepXPaPCDB(uint CDBVersion, 
            TherapySessions stSessions, TherapySessions ltSessions, QuestionnairesData questionnaires, 
            RawSessions invalidProfileSessions, RawSessions invalidTrendSessions) 
            : base(CDBVersion, questionnaires)
        {
            // double check types
            profileSessions = (stSessions == null) 
                ? new TherapySessions(InteractionTypes.SLEEP) 
                : stSessions;

            // The same defaulting for the long-term list means TrendSessions and
            // LongTermTrendSessions always return an object, never null.
            longTermTrendSessions = (ltSessions == null) 
                ? new TherapySessions(InteractionTypes.SLEEP) 
                : ltSessions;

            // The invalid lists are not defaulted and may stay null;
            // SleepDeviceCDB.InvalidSessionCount and ToXml both check for null before using them.
            this.invalidProfileSessions = invalidProfileSessions;
            this.invalidTrendSessions = invalidTrendSessions;
        }
    }

    /// <summary>
    /// Adds no state or behaviour beyond a fixed Version; all session handling comes from
    /// SleepXPaPCDB and SleepDeviceCDB.
    /// </summary>
    public class SleepXPaPCDBv1 : SleepXPaPCDB, IXmlDebug
    {
        public SleepXPaPCDBv1(uint CDBVersion, 
            TherapySessions stSessions, TherapySessions ltSessions, QuestionnairesData questionnaires, 
            RawSessions invalidProfileSessions, RawSessions invalidTrendSessions) 
            : base(CDBVersion, stSessions, ltSessions, questionnaires, 
                    invalidProfileSessions, invalidTrendSessions)
        {
        }

        #region SmartCardBlock Overrides
        public override uint Version
        {
            get
            {
                // A fixed value, so a caller that passed a different CDBVersion still sees CDB_V7
                // here.
                return (uint)CDB_Versions.CDB_V7;
            }
        }
        #endregion
    }

    /// <summary>
    /// Like SleepXPaPCDBv1, but reports CDB_V8.
    /// </summary>
    public class SleepXPaPCDBv2 : SleepXPaPCDB, IXmlDebug
    {
        public SleepXPaPCDBv2(uint CDBVersion, 
            TherapySessions stSessions, TherapySessions ltSessions, QuestionnairesData questionnaires, 
            RawSessions invalidProfileSessions, RawSessions invalidTrendSessions) 
            : base(CDBVersion, stSessions, ltSessions, questionnaires,
                invalidProfileSessions, invalidTrendSessions) 
        {
        }

        #region SmartCardBlock Overrides
        public override uint Version
        {
            get
            {
                return (uint)CDB_Versions.CDB_V8;
            }
        }
        #endregion
    }

    /// <summary>
    /// Like SleepXPaPCDBv1, but reports CDB_V13.
    /// </summary>
    public class SleepXPaPCDBv3 : SleepXPaPCDB, IXmlDebug
    {
        public SleepXPaPCDBv3(uint CDBVersion, 
            TherapySessions stSessions, TherapySessions ltSessions, QuestionnairesData questionnaires, 
            RawSessions invalidProfileSessions, RawSessions invalidTrendSessions) 
            : base(CDBVersion, stSessions, ltSessions, questionnaires,
                    invalidProfileSessions, invalidTrendSessions) 
        {
        }

        #region SmartCardBlock Overrides
        public override uint Version
        {
            get
            {
                return (uint)CDB_Versions.CDB_V13;
            }
        }
        #endregion
    }
}
