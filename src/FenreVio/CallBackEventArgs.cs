namespace FenreVio
{
    /// <summary>
    /// 登录状态
    /// </summary>
    internal enum LoginStatus
    {
        /// <summary>
        /// NotLogined is 0, the default before any login attempt.
        /// </summary>
        NotLogined,
        /// <summary>
        /// loginning
        /// </summary>
        Processing,
        /// <summary>
        /// Login Success
        /// </summary>
        Sucess,
        /// <summary>
        /// Login Failed
        /// </summary>
        Failed
    }

    /// <summary>
    /// 呼叫到H323所返回的状态
    /// </summary>
    internal enum PhoneStatus
    {
        /// <summary>
        /// Values follow declaration order from 0; inserting a member shifts every later value.
        /// </summary>
        PhoneStatus_None,
        PhoneStatus_Calling,
        PhoneStatus_Ringing,
        PhoneStatus_Accepted,
        PhoneStatus_Success,
        PhoneStatus_Failed,
        PhoneStatus_Canceling,
        PhoneStatus_Canceled,
        PhoneStatus_Cancel_Failed,
        PhoneStatus_Timeout
    }

    /// <summary>
    /// 呼叫到H323的问题代码
    /// </summary>
    internal enum PhoneFailedReason
    {
        /// <summary>
        /// None is 0, meaning no failure reason; the rest follow in declared order.
        /// </summary>
        PhoneFailedReason_None,

        PhoneFailedReason_Busy,

        PhoneFailedReason_Not_Available,
        PhoneFailedReason_User_Hangup,

        PhoneFailedReason_Other_Fail,
        PhoneFailedReason_No_Answer,
        PhoneFailedReason_Block_No_Host,
        PhoneFailedReason_Block_High_Rate,
        PhoneFailedReason_Block_Too_Frequent
    }
    /// <summary>
    /// the result of H323 calling
    /// </summary>
    internal enum H323CalloutStatus
    {
        /// <summary>
        /// Unknown is 0; Success is 1.
        /// </summary>
        H323Callout_Unknown,

        H323Callout_Success,

        H323Callout_Ring,

        H323Callout_Timeout,

        H323Callout_Failed
    }


    /// <summary>
    /// 会议状态
    /// </summary>
    internal enum MeetingStatus
    {
        /// <summary>
        /// 空闲
        /// </summary>
        MEETING_STATUS_IDLE,

        /// <summary>
        /// 正在连接
        /// </summary>
        MEETING_STATUS_CONNECTING,

        /// <summary>
        /// 等待主持人开始
        /// </summary>
        MEETING_STATUS_WAITINGFORHOST,

        /// <summary>
        /// 会议中
        /// </summary>
        MEETING_STATUS_INMEETING,

        /// <summary>
        /// 正在断开
        /// </summary>
        MEETING_STATUS_DISCONNECTING,

        /// <summary>
        /// 正在重连
        /// </summary>
        MEETING_STATUS_RECONNECTING,

        /// <summary>
        /// 掉线
        /// </summary>
        MEETING_STATUS_FAILED,

        /// <summary>
        /// 会议结束
        /// </summary>
        MEETING_STATUS_ENDED,

        /// <summary>
        /// 无状态
        /// </summary>
        MEETING_STATUS_UNKNOW,

        /// <summary>
        /// 会议锁定
        /// </summary>
        MEETING_STATUS_LOCKED,

        /// <summary>
        /// 会议解锁
        /// </summary>
        MEETING_STATUS_UNLOCKED,

        /// <summary>
        /// 主持人未进会议室，您被留在等待室
        /// </summary>
        MEETING_STATUS_IN_WAITING_ROOM,

        /// <summary>
        /// 您已被主持人提升为嘉宾
        /// </summary>
        MEETING_STATUS_WEBINAR_PROMOTE,

        /// <summary>
        /// 您已被主持人降为参会者
        /// </summary>
        MEETING_STATUS_WEBINAR_DEPROMOTE,

        /// <summary>
        /// 主持人让您进入会中小组
        /// </summary>
        MEETING_STATUS_JOIN_BREAKOUT_ROOM,

        /// <summary>
        /// 主持人让您离开会中小组
        /// </summary>
        MEETING_STATUS_LEAVE_BREAKOUT_ROOM,

        /// <summary>
        /// 正在等待鉴权所用的密钥
        /// </summary>
        MEETING_STATUS_WAITING_EXTERNAL_SESSION_KEY
    }

    /// <summary>
    /// 会议类型
    /// </summary>
    internal enum MeetingType
    {
        /// <summary>
        /// 未知的会议类型
        /// </summary>
        None,

        /// <summary>
        /// 一般会议
        /// </summary>
        Normal,

        /// <summary>
        /// Webinar会议
        /// </summary>
        Webinar,

        /// <summary>
        /// 会中小组会议
        /// </summary>
        BreakoutRoom
    }

    /// <summary>
    /// 会议失败结束的原因
    /// </summary>
    internal enum MeetingFailCode
    {
        /// <summary>
        /// MEETING_SUCCESS is 0, so a default value reads as success, not failure.
        /// </summary>
        MEETING_SUCCESS = 0,    // 成功
        MEETING_FAIL_NETWORK_ERR = 1,    // 网络错误
        MEETING_FAIL_RECONNECT_ERR = 2,    // 重连失败
        MEETING_FAIL_MMR_ERR = 3,    // mmr错误
        MEETING_FAIL_PASSWORD_ERR = 4,    // 会议密码错误
        MEETING_FAIL_SESSION_ERR = 5,    // 会话组件失败
        MEETING_FAIL_MEETING_OVER = 6,    // 会议已结束
        MEETING_FAIL_MEETING_NOT_START = 7,    // 会议未开始
        MEETING_FAIL_MEETING_NOT_EXIST = 8,    // 会议不存在
        MEETING_FAIL_MEETING_USER_FULL = 9,    // 会议人数已满
        MEETING_FAIL_CLIENT_INCOMPATIBLE = 10,   // 客户端与服务器不兼容
        MEETING_FAIL_NO_MMR = 11,   // 无法为您分配音视频服务器 
        MEETING_FAIL_CONFLOCKED = 12,   // 会议已被锁定
        MEETING_FAIL_MEETING_RESTRICTED = 13,   // 会议限制仅注册用户可加入
        MEETING_FAIL_MEETING_RESTRICTED_JBH = 14,   // 会议限制您的IP地址不在该会议室的IP地址列表中
        MEETING_FAIL_CANNOT_EMIT_WEBREQUEST = 15,   // 无法发送登录指令
        MEETING_FAIL_CANNOT_START_TOKENEXPIRE = 16,   // 此链接已失效。请重新获取。
        /// <summary>
        /// With no explicit value this takes 17, one past the code before it.
        /// </summary>
        SESSION_VIDEO_ERR,   // 视频启动失败
        SESSION_AUDIO_AUTOSTARTERR = 18,    // 音频启动失败
        MEETING_FAIL_REGISTERWEBINAR_FULL = 19,     // 会议人数已满，请联系会议组织者
        MEETING_FAIL_REGISTERWEBINAR_HOSTREGISTER = 20,     // Host需要登录已注册的账号才可以开始会议
        MEETING_FAIL_REGISTERWEBINAR_PANELISTREGISTER = 21,     // 主讲人需要登录已注册的账号才可以加入
        MEETING_FAIL_REGISTERWEBINAR_DENIED_EMAIL = 22,     // 当前账号不能加入，请联系会议组织者
        MEETING_FAIL_ENFORCE_LOGIN = 23,     // 登录后才能参与此会议
        CONF_FAIL_ZC_CERTIFICATE_CHANGED = 24,   // Zoom Cloud证书已改变，会议终止
        /// <summary>
        /// 25 and 26 are unused, so a cast from them gives an unnamed code.
        /// </summary>
        CONF_FAIL_VANITY_NOT_EXIST = 27,   // 此Vanity URL不存在
        CONF_FAIL_JOIN_WEBINAR_WITHSAMEEMAIL = 28,     // Webinar不支持与主持人相同email的用户登录
        CONF_FAIL_DISALLOW_HOST_MEETING = 29,     // 会议室组织者不允许其召开会议
        /// <summary>
        /// The numbers jump to 50 and then 60; a new code must not reuse a gap by accident.
        /// </summary>
        MEETING_FAIL_WRITE_CONFIG_FILE = 50,   // 配置文件没有写权限
        MEETING_FAIL_FORBID_TO_JOIN_INTERNAL_MEETING = 60,     // 企业内部会议，且外部用户加入内部会议开关被关闭
        /// <summary>
        /// This has the highest value, 61.
        /// </summary>
        CONF_FAIL_REMOVED_BY_HOST = 61
    }

    /// <summary>
    /// 离开命令的类型
    /// </summary>
    internal enum LeaveCommand
    {
        /// <summary>
        /// 离开会议
        /// </summary>
        LeaveMeeting,

        /// <summary>
        /// 结束会议
        /// </summary>
        EndMeeting
    }

    /// <summary>
    /// 会议终止的原因
    /// </summary>
    internal enum MeetingEndReason
    {
        /// <summary>
        /// None is 0 and means no end reason.
        /// </summary>
        EndMeetingReason_None,

        EndMeetingReason_KickByHost,

        EndMeetingReason_EndByHost,

        EndMeetingReason_JBHTimeOut,

        EndMeetingReason_NoAttendee,

        EndMeetingReason_HostStartAnotherMeeting,

        EndMeetingReason_FreeMeetingTimeOut,

        EndMeetingReason_NetworkBroken
    }

    /// <summary>
    /// 设备类型
    /// </summary>
    internal enum H323DeviceType
    {
        /// <summary>
        /// Both is 3, which equals H323 (1) bitwise-or SIP (2).
        /// </summary>
        Unknown = 0,

        H323 = 1,

        SIP = 2,

        Both = 3
    }

    /// <summary>
    /// 服务器语言 ID
    /// </summary>
    internal enum SDK_LANGUAGE_ID
    {
        /// <summary>
        /// Unknow is 0, so a default value is no known language.
        /// </summary>
        LANGUAGE_Unknow = 0,

        LANGUAGE_English = 1,

        LANGUAGE_Chinese_Simplified = 2,

        LANGUAGE_Chinese_Traditional = 3
    }

    internal enum AuthResult
    {
        /// <summary>
        /// Only AUTHRET_SUCCESS is numbered; the rest count up from 1 in declared order, so
        /// inserting one shifts all later codes.
        /// </summary>
        AUTHRET_SUCCESS = 0,
        AUTHRET_KEYORSECRETEMPTY,
        AUTHRET_KEYORSECRETWRONG,
        AUTHRET_ACCOUNTNOTSUPPORT,
        AUTHRET_ACCOUNTNOTENABLESDK,
        AUTHRET_UNKNOWN,
        AUTHRET_SERVICE_BUSY,
        AUTHRET_NONE,
        AUTHRET_OVERTIME,
        AUTHRET_NETWORK_ERROR_CC,
        AUTHRET_CLIENT_INCOMPATIBLE,
        AUTHRET_NETWORK_ERROR_API,
        AUTHRET_HTTP_ERROR,
        AUTHRET_REQUEST_ERROR,
    }
}
