using FenreVio;
using Newtonsoft.Json;

namespace SydaTia.Models.Response
{
    /// <summary>
    /// 是否警用集成会议室
    /// </summary>
    public enum OptionJbhStatus
    {
        /// <summary>
        /// No is 0, so an unset field reads as No.
        /// </summary>
        No = 0,
        Yes = 1
    }
    #region for switch on or off of option
    /// <summary>
    /// control host open or close the video
    /// </summary>
    public enum OptionVideoHostStatus
    {
        /// <summary>
        /// Numbering starts at 1, so the default 0 is neither Yes nor No and can stand for unset.
        /// </summary>
        Yes = 1,

        No = 2
    }

    /// <summary>
    /// control participant open or close the video
    /// </summary>
    public enum OptionVideoParticipantsStatus
    {
        /// <summary>
        /// Starts at 1 like the host option; 0 matches no member.
        /// </summary>
        Yes = 1,

        No = 2
    }

    /// <summary>
    /// the way to open meeting room
    /// </summary>
    public enum OptionStartType
    {
        /// <summary>
        /// Open is 1 and Close is 2; 0 matches no member.
        /// </summary>
        Open = 1,

        Close = 2
    }
    #endregion

    /// <summary>
    /// SMS QR E-Mail language type
    /// </summary>
    public enum TemplateType
    {
        /// <summary>
        /// MSM is 0, so an unset template type reads as MSM.
        /// </summary>
        MSM = 0,

        EMAIL = 1
    }

    public enum ShareFlagType
    {
        /// <summary>
        /// PrivateRoom is 0, the default when the flag is absent.
        /// </summary>
        PrivateRoom = 0,
        ShareRoom = 1
    }
}
