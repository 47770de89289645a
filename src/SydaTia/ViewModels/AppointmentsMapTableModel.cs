using SydaTia.Models.Response;

namespace SydaTia.ViewModels
{
    /// <summary>
    /// the status of appointment on the Appointment Selection domain
    /// </summary>
    public enum AppointmentTypeEnum
    {
        /// <summary>
        /// available for select
        /// </summary>
        Selection,

        /// <summary>
        /// has been occupied
        /// </summary>
        Occupied,

        /// <summary>
        /// occupied by me
        /// </summary>
        OccupiedByMe,

        /// <summary>
        /// in a inaccessible date
        /// </summary>
        Disabled,

        /// <summary>
        /// no one's information
        /// </summary>
        None
    }

    /// <summary>
    /// 会议状态
    /// </summary>
    public enum ConfStatus
    {
        /// <summary>
        /// Same values as the ConfStatus in the Models.Response namespace; value 1 is unused.
        /// </summary>
        Success = 0,
        Progressing = 2
    }

    /// <summary>
    /// 账号类型
    /// </summary>
    public enum AccountType
    {
        /// <summary>
        /// 共享资源账号
        /// </summary>
        Shared,

        /// <summary>
        /// Shared is 0, the default account type.
        /// </summary>
        Exclusive,

        Concurrent
    }
}
