/*
 * Status summary holding named, typed entries and the moment it was made. Each entry keeps its
 * declared type and its value as JSON text, and is read and written through StatusTsModelHelper.
 */
using System;
using System.Collections.Generic;

namespace CYSAREX.BaseModel
{
    /// <summary>
    /// Datamodel to store de following general status:
    /// - chip battery
    /// - antena connected
    /// - board battery
    /// - tablet battery (if any)
    /// - { sync pendings, sync time ago, last server time-stamp }
    /// - tag reads pending
    /// - { last tag read time-stamp, last tag read chip }
    /// </summary>
    public class StatusResumeTsModel : BaseTsModel<StatusResumeTsModel>
    {
        public Dictionary<string, StatusItem> Status { get; set;}
        public DateTime Moment { get; set;}

        public StatusResumeTsModel()
        {
            Status = new Dictionary<string, StatusItem>();
            // Stamped with the UTC creation time; parsing JSON replaces it with the stored value
            // when one is present.
            Moment = DateTime.UtcNow;
        }
    }

    public class StatusItem
    {
        public StatusDeclaredType StatusType { get; set;}
        public string StatusValue { get; set;}
    }

    #region DATA STATUS TYPES
    public enum StatusDeclaredType
    {
        Numeric,
        Boolean,
        String,
        /// <summary>
        /// These explicit numbers are the integers written to JSON; Numeric, Boolean and String
        /// take 0, 1 and 2.
        /// </summary>
        RfidAntenna = 50,
        Battery = 51
    }
    #endregion // DATA STATUS TYPES
}
