namespace FenreVio
{
    /// <summary>
    /// the result of H323 parse
    /// </summary>
    internal enum H323ParingResult
    {
        /// <summary>
        /// Unknown is 0, so an unset result is never read as success.
        /// </summary>
        H323Paring_Unknown,
        H323Paring_Success,
        H323Paring_Meeting_Not_Exist,
        H323Paring_Paringcode_Not_Exist,
        H323Paring_No_Privilege,
        H323Paring_Other_Error
    }
}
