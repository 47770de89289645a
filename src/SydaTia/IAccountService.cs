/*
 * Enumerations for protocol kinds, call types and call statuses; the first member of each is the
 * zero default.
 */
using SydaTia.Models;
using SydaTia.Models.Response;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SydaTia
{
    public enum ProtocolType
    {
        Unknown,
        StartMeeting,
        JoinMeeting,
        SSO,
        LaunchApp,
        NewSSO
    }

    /// <summary>
    /// all protocol
    /// </summary>
    public enum CallType
    {
        InvalidCallType,
        CS,
        CSC,
        CSAN,
        CSRN,
        CSBN,
        CSA,
        CSB,
        CSR,
        CM,
        CMC,
        CMAN,
        CMRN,
        CMBN,
        CMA,
        CMB,
        CMR
    }

    /// <summary>
    /// Values run explicitly from 0 to 6; casting an int outside that range yields an unnamed
    /// CallStatus.
    /// </summary>
    internal enum CallStatus : int
    {
        Pending = 0,
        Calling = 1,
        Canceled = 2,
        Accepted = 3,
        Busy = 4,
        Rejected = 5,
        NoResponse = 6
    }
}
