/*
 * SmartAuto CPAP card data block that reuses SleepDeviceCDB's storage, accessors and XML output.
 * Its constructor turns a null profile or trend list into an empty SMARTAUTO-typed
 * TherapySessions, stores the invalid lists as given, and Version always reports CDB_V3 whatever
 * CDBVersion was passed.
 */
using System;

using Encore.Logger;
using Zentevik.Obtedex.TherapyDataContainers.Base;
using Zentevik.Obtedex.TherapyDataContainers.PTD;
using Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardBlocks;

namespace Zentevik.Obtedex.TherapyDataContainers.DataParsing.SmartCard.SmartCardCDBlocks.AdvancedCompliance.SmartAutoCDB
{
	/// <summary>
	/// Summary description for SmartAutoCPAPCDB.
	/// </summary>
	public class SmartAutoCPAPCDB : SleepDeviceCDB, IXmlDebug
	{
        public SmartAutoCPAPCDB(uint CDBVersion, 
            TherapySessions stSessions, TherapySessions ltSessions, QuestionnairesData questionnaires,
            RawSessions invalidProfileSessions, RawSessions invalidTrendSessions) 
            : base(CDBVersion, questionnaires)
		{
            // Defaults to SMARTAUTO rather than the SLEEP type SleepXPaPCDB uses, so an empty list
            // created here carries this device's interaction type.
            profileSessions = (stSessions == null) 
                ? new TherapySessions(InteractionTypes.SMARTAUTO) 
                : stSessions; 
            
            longTermTrendSessions = (ltSessions == null) 
                ? new TherapySessions(InteractionTypes.SMARTAUTO) 
                : ltSessions;

            // May remain null; SleepDeviceCDB checks for null before counting or serialising these
            // lists.
            this.invalidProfileSessions = invalidProfileSessions;
            this.invalidTrendSessions = invalidTrendSessions;
		}

        #region Member Accessors
        public override uint Version
        {
            get
            {
                // Fixed, independent of the constructor's CDBVersion, which base ToXml still
                // writes from cdbVersion.
                return (uint)CDB_Versions.CDB_V3;
            }
        }
        #endregion
	}
}
