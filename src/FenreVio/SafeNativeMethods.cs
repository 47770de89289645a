/*
 * Declares the managed bindings to the native bVideoSDK.dll conferencing library: cdecl delegate
 * types for the callbacks it raises and internal extern methods that call into it. Calls go
 * straight to the library, so managed code holds no state of its own. Results come back in one of
 * three forms: integer codes, one-byte booleans, or raw IntPtr text that the caller must convert.
 * Other results arrive later through delegates registered with the Set* methods. The class keeps
 * no reference to those delegates, so each caller must hold its delegate alive for as long as the
 * library may invoke it.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace FenreVio
{
    /// <summary>
    /// 视频会议SDK原生函数集
    /// </summary>

    public static class SafeNativeMethods
    {
        #region 会议回调定义各种委托 

        /// <summary>
        /// 加入会议外呼请求结果回调
        /// </summary>
        /// <param name="nRet">请求结果回调， 0请求成功， -1：失败 联系客户支持</param>
        [UnmanagedFunctionPointerAttribute(CallingConvention.Cdecl)]
        public delegate void CallbackDelegateAuthenticationReturn(int nRet);
        /// <summary>
        /// 自己停止会议
        /// </summary>
        /// <param name="bIsNormalEnd">保留字段</param>
        [UnmanagedFunctionPointerAttribute(CallingConvention.Cdecl)]
        public delegate void CallbackDelegateOnMeetingStatusEnd(Boolean bIsNormalEnd);

        /// <summary>
        /// 录制转码为MP4格式的结果回调
        /// </summary>
        /// <param name="bsuccess">转码是否成功</param>
        /// <param name="iResult">如果转码失败该字段为失败原因，如果转码成功该字段为保留字段</param>
        /// <param name="szPath">如果转码成功该字段为保留字段，如果转码失败该字段为本次会议的原始录制文件本次SDK会话中，用户可以使用这个路径重新发起“录制转码为MP4格式”的请求</param>
        [UnmanagedFunctionPointerAttribute(CallingConvention.Cdecl)]
        public delegate void CallbackDelegateOnRecording2MP4Done(Boolean bsuccess, int iResult, IntPtr szPath);

        /// <summary>
        /// 获取需要代理认证的用户名和密码
        /// </summary>
        /// <param name="strProxyUser">需要代理认证的的用户名</param>
        /// <param name="strProxyPsw">需要代理认证的密码</param>
        /// <returns>
        /// true：获取成功</br>
        /// false：用户名或者密码不合法，获取失败
        /// </returns>
        [UnmanagedFunctionPointerAttribute(CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1, SizeConst = 1)]
        public delegate Boolean CallbackDelegateOnSetProxyUserPwd(out IntPtr strProxyUser, out IntPtr strProxyPsw);

        /// <summary>
        /// 录制转码为MP4格式的进度
        /// </summary>
        /// <param name="PercentageOfProgress">进度百分比</param>
        [UnmanagedFunctionPointerAttribute(CallingConvention.Cdecl)]
        public delegate void CallbackDelegateRecording2MP4Processing(int PercentageOfProgress);

        /// <summary>
        /// 会议中点击“邀请”按钮后的回调
        /// </summary>
        [UnmanagedFunctionPointerAttribute(CallingConvention.Cdecl)]
        public delegate void OnInviteButtonClicked();
        /// <summary>
        /// H323地址解析时的回调函数
        /// </summary>
        /// <param name="parsingResult"></param>
        [UnmanagedFunctionPointerAttribute(CallingConvention.Cdecl)]
        public delegate void OnParingH323Result(int parsingResult);
        /// <summary>
        /// 邀请入会外呼接口回调呼叫状态
        /// </summary>
        /// <param name="calloutStatus"></param>
        [UnmanagedFunctionPointerAttribute(CallingConvention.Cdecl)]
        public delegate void OnCalloutStatusNotify(int calloutStatus);
        /// <summary>
        /// 邀请入会外呼与会人状态值有更新时的通知
        /// </summary>
        /// <param name="phoneStatus"></param>
        /// <param name="failedReason"></param>
        [UnmanagedFunctionPointerAttribute(CallingConvention.Cdecl)]
        public delegate void OnInviteCalloutUserStatus(int phoneStatus, int failedReason);

        /// <summary>
        /// 是否需设置代理认证的用户名和密码
        /// </summary>
        /// <returns>
        /// true：在使用代理方式时，需要代理认证的用户名和密码</br>
        /// false：在使用代理方式时，不需要代理认证的用户名和密码
        /// </returns>
        [UnmanagedFunctionPointerAttribute(CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1, SizeConst = 1)]
        public delegate Boolean ProxyNeedAuthInfoCallback();

        /// <summary>
        /// Raised with no arguments, so a handler learns only that the event happened. Handlers
        /// must fetch any further detail with the query methods below.
        /// </summary>
        [UnmanagedFunctionPointerAttribute(CallingConvention.Cdecl)]
        public delegate void IndentityExpiredCallback();

        /// <summary>
        /// Carries no arguments, matching the live-stream button registration further down;
        /// declared cdecl so the native caller and this thunk agree on stack cleanup.
        /// </summary>
        [UnmanagedFunctionPointerAttribute(CallingConvention.Cdecl)]
        public delegate void LiveStreamBtnClickedCallback();

        /// <summary>
        /// The int status is passed through raw; this file gives no meaning to its values, so
        /// handlers should compare against values documented with the library rather than assume
        /// zero means success.
        /// </summary>
        [UnmanagedFunctionPointerAttribute(CallingConvention.Cdecl)]
        public delegate void LoginCallback(int loginStatus);

        /// <summary>
        /// Parameterless counterpart to LoginCallback, registered separately through
        /// SetLogoutCallback.
        /// </summary>
        [UnmanagedFunctionPointerAttribute(CallingConvention.Cdecl)]
        public delegate void LogoutCallback();

        /// <summary>
        /// Used for two registrations, host changes and co-host changes, so the same handler shape
        /// serves both. The uint id can be compared with GetMyID, for example to detect that the
        /// local user became host.
        /// </summary>
        [UnmanagedFunctionPointerAttribute(CallingConvention.Cdecl)]
        public delegate void MeetingHostChangedCallback(uint newHostID);

        /// <summary>
        /// Delivers two ints, a status and a reason, so a handler can tell why a state change
        /// happened, not just what it became.
        /// </summary>
        [UnmanagedFunctionPointerAttribute(CallingConvention.Cdecl)]
        public delegate void MeetingStatusChangedCallback(int status, int reason);

        /// <summary>
        /// Pairs a share status with the uint id of the user concerned; comparing that id with
        /// GetMyID separates local sharing from a remote participant's.
        /// </summary>
        [UnmanagedFunctionPointerAttribute(CallingConvention.Cdecl)]
        public delegate void ShareStatusCallback(int status, uint userId);

        /// <summary>
        /// One delegate type shared by every toolbar-button registration in this class: call status
        /// list, duration and capacity, timer, screenshot, and webinar promote mode. A single
        /// handler method can therefore be wired to several buttons.
        /// </summary>
        [UnmanagedFunctionPointerAttribute(CallingConvention.Cdecl)]
        public delegate void VideoSDKButtonClickCallback();

        /// <summary>
        /// Reports the main video window as a visible flag, an edge rectangle and a zoom factor.
        /// Size is derived from the edges: left 100, right 740, top 50, bottom 530 gives a 640 by
        /// 480 window.
        /// </summary>
        [UnmanagedFunctionPointerAttribute(CallingConvention.Cdecl)]
        public delegate void VideoSDKMainVideoWindowStatusCallback(Boolean isVisible, int left, int top, int right, int bottom, float zoomFactor);

        #endregion

        #region 会议回调
        /// <summary>
        /// 临时认证授权
        /// </summary>
        /// <param name="strChannelId">渠道ID</param>
        /// <param name="strKey">授权码</param>
        /// <returns>错误码</returns>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal extern static int AuthSdk(string strChannelId, string strKey);

        /// <summary>
        /// CharSet.Unicode marshals each string as a UTF-16 pointer. Because ExactSpelling is not
        /// set, the runtime first looks for a W-suffixed export before the plain name. Omitted
        /// optional strings are passed as null pointers.
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal extern static int JoinMeeting(string strUserName, string strMeetingNo, string strUId = null, string strCUID = null, string strMeetingPsw = null, string strWebinarToken = null);

        /// <summary>
        /// The two booleans sit between the required and the optional strings and are marshaled as
        /// one byte each. A caller wanting only a password should use named arguments, for example
        /// strMeetingPsw: pwd, to keep the bools at their defaults.
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal extern static int JoinMeeting2(string strUserName, string strMeetingNo, [MarshalAs(UnmanagedType.I1, SizeConst = 1)]Boolean bTurnOffVideo = false, [MarshalAs(UnmanagedType.I1, SizeConst = 1)]Boolean bTurnOffAudio = false, string strUId = null, string strCUID = null, string strMeetingPsw = null, string strWebinarToken = null);

        /// <summary>
        /// Takes the user id, name and token ahead of the meeting number. The trailing CUID and ZAK
        /// default to null, which marshals as a null pointer.
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal extern static int StartMeeting(string strUserId, string strUserName, string strUserToken, string strMeetingNo, string strCUID = null, string strZAK = null);

        /// <summary>
        /// The one-byte return marshaling matches a native bool; without it the runtime would read
        /// a 4-byte Win32 BOOL.
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.I1, SizeConst = 1)]
        internal extern static Boolean SetRecordingPath(string szPath);

        /// <summary>
        /// Returns the native pointer untouched; the declaration neither copies nor frees it, so
        /// callers convert it with a Marshal.PtrToString method suited to the native encoding.
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal extern static IntPtr GetRecordingPath();

        /// <summary>
        /// Note the argument order: top comes before left, the reverse of the usual x, y order.
        /// hParent is a native window handle, for example a form's Handle.
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal extern static int ShowSettingDlg(IntPtr hParent, int top, int left, [MarshalAs(UnmanagedType.I1, SizeConst = 1)]Boolean bShow);

        /// <summary>
        /// Like the other IntPtr getters, the text is not converted here; the caller reads it and
        /// this declaration leaves its memory with the library.
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal extern static IntPtr GetInviteEmailTeamplate();

        /// <summary>
        /// Returned as a raw pointer in the same way as the template getter above, and read the
        /// same way.
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal extern static IntPtr GetInviteEmailTitle();

        /// <summary>
        /// Country code, phone number and display name are separate UTF-16 strings. The int result
        /// is the immediate request code, distinct from any later status delivered through the
        /// callout callbacks.
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal extern static int InviteCallOutUser(string countryCode, string phoneNumber, string name);

        /// <summary>
        /// Takes no arguments, so it acts on whatever callout the library currently tracks, not on
        /// a handle returned earlier.
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal extern static int CancelCallOut();

        /// <summary>
        /// Same country code and number split as InviteCallOutUser, but without a display name.
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal extern static int CallMe(string countryCode, string phoneNumber);

        /// <summary>
        /// Parameterless and returns an int code; no call identifier is passed.
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal extern static int Hangup();

        /// <summary>
        /// The delegate passed here is turned into a native function pointer that stays valid only
        /// while the delegate object is alive. Callers must store it in a field, not a local, or
        /// the garbage collector may reclaim it while the library still calls it.
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal extern static void SetAuthenticationReturn(CallbackDelegateAuthenticationReturn pFunc);

        /// <summary>
        /// Same lifetime rule as every callback setter: keep the passed delegate referenced for as
        /// long as the library may raise the end notification.
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal extern static void SetMeetingStatusEndFunc(CallbackDelegateOnMeetingStatusEnd pFunc);

        /// <summary>
        /// 设置会议状态变更回调函数
        /// </summary>
        /// <param name="callback">MeetingStatusChangedCallback声明</param>
        /// <note>此处回调的会议状态变更通知，将涵盖真正入会前的，等待主持人提前入会、等待主持人批准入会、主持人已经拒绝入会多种本地状态</note>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl)]
        internal extern static void SetOnMeetingStatusChangedFunc(MeetingStatusChangedCallback callback);

        /// <summary>
        /// Its completion delegate gets the path as an IntPtr. A handler must copy the text during
        /// the call if it needs it later; this declaration does not say how long the pointer stays
        /// valid.
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal extern static void SetOnRecording2MP4Done(CallbackDelegateOnRecording2MP4Done pFunc);

        /// <summary>
        /// Progress arrives as an int percentage, so a handler can feed it straight to a 0–100
        /// progress bar.
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl)]
        internal extern static void SetOnRecording2MP4ProcessingFunc(CallbackDelegateRecording2MP4Processing callback);

        #endregion

        #region 配对H323设备

        /// <summary>
        /// Here the meeting number is a 64-bit unsigned integer, whereas the join and start methods
        /// take it as a string. Callers holding a string must parse it, for example with
        /// ulong.Parse.
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal extern static int SendMeetingParingCode(ulong meetingNum, string paringCode);

        /// <summary>
        /// Two separate domain strings are passed in one call, one for the portal and one for
        /// media.
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal extern static int SetCustomDomain(string portalDomain, string mediaServerDomain);

        /// <summary>
        /// hInstance is a native module handle, for example from Marshal.GetHINSTANCE. The two icon
        /// arguments are integer resource ids and the language is a plain int, so no enum guards
        /// its range.
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal extern static int InitializeSDK(IntPtr hInstance, int uiWindowIconBigID, int uiWindowIconSmallID, string strBrandName, string strSupportUrl, int emLanguageID);

        /// <summary>
        /// Its parameter list mirrors the name, address, E.164 number and type that
        /// EnumCalloutH323DevicesCallback reports. Values read from an enumerated device can
        /// therefore be passed straight through.
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal extern static int CallOutH323(string name, string ip, string e164num, int type);

        /// <summary>
        /// Parameterless, like CancelCallOut, and returns only an int code.
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal extern static int CancelCallOutH323();

        /// <summary>
        /// Returns raw native text that the caller converts; this declaration performs no copy.
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal extern static IntPtr GetH323Address();

        /// <summary>
        /// Returns nothing, so a failed release is not visible to the caller. Registered delegates
        /// should remain referenced until this call has completed.
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal extern static void ReleaseSdk();
        /// <summary>
        /// 设置代理认证回调函数
        /// </summary>
        /// <param name="pFunc">CallbackDelegateOnSetProxyUserPwd声明 </param>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal extern static void SetProxyUserFunc(CallbackDelegateOnSetProxyUserPwd pFunc);

		/// <summary>
		/// 判断是否需设置代理认证的用户名和密码的回调方法
		/// </summary>
		/// <param name="callback">ProxyNeedAuthInfoCallback声明</param>
		[DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
		internal extern static void SetProxyNeedAuthInfoCallback(ProxyNeedAuthInfoCallback callback);

		#endregion

		/// <summary>
		/// 会议中的邀请入会逻辑
		/// </summary>
		/// <param name="bEnable"></param>
		[DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal extern static void EnableInviteButtonOnMeetingUI([MarshalAs(UnmanagedType.I1, SizeConst = 1)]Boolean bEnable);

        /// <summary>
        /// Registers the handler for the in-meeting invite button; keep the delegate referenced, as
        /// with every setter here.
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal extern static void SetOnInviteBtnClickedFunc(OnInviteButtonClicked pFunc);

        /// <summary>
        /// The handler receives the H.323 parsing result as an int. This file documents no meaning
        /// for that value.
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal extern static void SetParingH323ResultFunc(OnParingH323Result pFunc);

        /// <summary>
        /// The registered delegate reports callout progress as a single int. It is separate from
        /// SetInviteCallOutUserStatus, whose delegate adds a failure reason.
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal extern static void SetCalloutStatusNotifyFunc(OnCalloutStatusNotify pFunc);

        /// <summary>
        /// Raw pointer result like GetH323Address; convert it immediately and do not assume its
        /// lifetime.
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal extern static IntPtr GetH323Password();

        /// <summary>
        /// The delegate receives two ints, a phone status and a failure reason, so a handler should
        /// read the reason together with the status that accompanies it.
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal extern static void SetInviteCallOutUserStatus(OnInviteCalloutUserStatus pFunc);

        /// <summary>
        /// Takes a title and a text and returns a uint; the declaration assigns no meaning to the
        /// returned value.
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal extern static uint MessageBoxWnd(string strTitle, string strText);

        /// <summary>
        /// Because the return type is string, the marshaler copies the native text into a managed
        /// string and then releases the native buffer with CoTaskMemFree. The library must
        /// therefore allocate this result that way. The IntPtr getters above leave memory handling
        /// to the caller instead.
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal extern static string GetMeetingNumber();
        /// <summary>
        /// 获取会议主题。
        /// </summary>
        /// <remarks>
        /// 声明：string GetMeetingTopic();</br>
        /// 该函数在会议开始后调用有效
        /// </remarks>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal extern static string GetMeetingTopic();

        /// <summary>
        /// 获取客户端会议状态
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal extern static int GetMeetingStatus();
        /// <summary>
        /// 判断当前应用程序是否已经处于会议中
        /// </summary>
        /// <returns></returns>
        /// <remarks>
        /// 声明：bool IsInMeetingNow();
        /// </remarks>
        /// <note>
        /// 这个API返回Ture表明应用程序已经加入了会议，但不代表入会后视频会议UI已经呈现给了用户，因为应用程序有可能在等主持人批准入会；或主持人已经提前开始会议了但应用程序还在等待开始预约时间到。如果要确认当前会议状态，请使用GetMeetingStatus函数
        /// </note>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.I1, SizeConst = 1)]
        internal extern static Boolean IsInMeetingNow();

        /// <summary>
        /// The flag is marshaled as one byte to match a native bool.
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal extern static void SetVisibilityOfViewWebcastInfoButtons([MarshalAs(UnmanagedType.I1, SizeConst = 1)]Boolean bDisplay);

        /// <summary>
        /// No CharSet is given, which does not matter here because only a one-byte bool is passed.
        /// ExactSpelling binds to the exact export name.
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        internal extern static void SetAutoJoinVOIP([MarshalAs(UnmanagedType.I1, SizeConst = 1)]Boolean bAutoJoin);
        /// <summary>
        /// 获取当前会议参会人数
        /// </summary>
        [DllImport("bVideoSDK.dll",CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        internal extern static int GetParticipantCount();

        /// <summary>
        /// 设置会议工具栏“设置”左邻的“call status”按钮是否显示？及其点击回调
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        internal extern static void SetCallStatusListButtonVisibility(int bShow);
        /// <summary>
        /// Pair this with SetCallStatusListButtonVisibility: one controls whether the button shows,
        /// this one supplies its click handler.
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        internal extern static void SetShowCallStatusListCallback(VideoSDKButtonClickCallback callback);
        /// <summary>
        /// Takes a user id, so IsHost(GetMyID()) checks the local user, while ids from host-change
        /// or share callbacks check other participants.
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        [return: MarshalAs(UnmanagedType.I1, SizeConst = 1)]
        internal extern static Boolean IsHost(uint userID);
        /// <summary>
        /// 获取当前登录用户是否为会议的Cohost
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        [return: MarshalAs(UnmanagedType.I1, SizeConst = 1)]
        internal extern static Boolean IsCohost(uint userID);
        /// <summary>
        /// 设置会议持续时间和最大参会人数按钮状态的接口
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        internal extern static void SetIncreaseDurationAndCapacityButtonVisibility(int bShow);
        /// <summary>
        /// Click-handler half of the duration and capacity button; visibility is set separately
        /// with an int flag.
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        internal extern static void SetIncreaseDurationAndCapacityButtonClickCallback(VideoSDKButtonClickCallback callback);


        #region 计时器
        //计时器
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        internal extern static void SetTimerButtonVisibility(int bShow);
        /// <summary>
        /// Click handler for the timer button, using the shared parameterless button delegate.
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        internal extern static void SetTimerButtonClickCallback(VideoSDKButtonClickCallback callback);
        #endregion
        #region 截屏按钮控制
        //截屏按钮
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        internal extern static void SetScreenshotButtonVisibility(int bShow);
        /// <summary>
        /// Click handler for the screenshot button, using the same shared delegate.
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        internal extern static void SetScreenshotButtonClickCallback(VideoSDKButtonClickCallback callback);
        #endregion
        #region 获取当前会议的UI控件句柄，以及会议中的用户ID
        /// <summary>
        /// Both handles are passed by reference, so the caller supplies variables, typically
        /// initialised to IntPtr.Zero, and reads them back after the call. The int return is the
        /// status code for the lookup.
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        internal extern static int GetMeetingUIWnd(ref IntPtr hFirstView, ref IntPtr hSecondView);

        /// <summary>
        /// 获取当前登录用户ID
        /// </summary>
        /// <returns></returns>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        internal extern static uint GetMyID();
        /// <summary>
        /// Register before relying on window geometry; the delegate supplies visibility, edges and
        /// zoom whenever the library raises it.
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        internal extern static void SetMainVideoWindowStatusCallback(VideoSDKMainVideoWindowStatusCallback callback);
        /// <summary>
        /// Uses MeetingHostChangedCallback; the uint argument identifies the new host.
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        internal extern static void SetMeetingHostChangedCallback(MeetingHostChangedCallback callback);
        /// <summary>
        /// Reuses the host-changed delegate type, so the uint argument here identifies a co-host
        /// change.
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        internal extern static void SetMeetingCoHostChangedCallback(MeetingHostChangedCallback callback);
        #endregion
        /// <summary>
        /// Returns a one-byte bool, matching the other boolean queries in this class.
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        [return: MarshalAs(UnmanagedType.I1, SizeConst = 1)]
        internal extern static Boolean IsSupportPhoneFeature();

        #region 账户型属性

        /// <summary>
        /// 设置会议中的登录状态发生时的回调方法
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        internal extern static void SetLoginCallback(LoginCallback callback);

        /// <summary>
        /// Parameterless counterpart to SetLoginCallback; both delegates must stay referenced
        /// independently.
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        internal extern static void SetLogoutCallback(LogoutCallback callback);

        /// <summary>
        /// 登录账户      
        /// </summary>
        /// <remarks>
        /// 账户类型的登入，是开始会议SDK授权后可以使用的第一个会议或账户操作功能
        /// </remarks>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true)]
        internal extern static int LogIn(string accountName, string accountPswd);

        /// <summary>
        /// 退出账户      
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true)]
        internal extern static int LogOut();

        /// <summary>
        /// 以账户用户的身份开会      
        /// </summary>
        /// <remarks>
        /// 使用本函数开始会议的必须为账户内的成员，否则将返回错误
        /// </remarks>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true)]
        internal extern static int LoggedInUserStartMeeting2(string meetingNumber, string cuid = null, string name = null);

        /// <summary>
        /// Two UTF-16 strings, email then name; nothing is returned, so there is no status to
        /// check.
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true)]
        internal extern static void PresetWebinarRegisterInfo(string email, string name);

        #endregion


        #region 呼叫状态页

        /// <summary>
        /// 查询电话会议可用国家
        /// </summary>
        /// <param name="lpCountryList">(out)返回的国家代码列表,用分号分隔</param>
        /// <param name="lpCharCount">国家代码列表的长度</param>
        /// <returns>查询是否成功。0-成功，其他失败</returns>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true)]
        internal extern static UInt32 GetSupportedCalloutCountry([Out] System.Text.StringBuilder lpCountryList, ref int lpCharCount);

        #endregion


        #region 会议时间段相关
        /// <summary>
        /// Takes an int flag rather than a bool, so callers pass an integer value directly.
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true)]
        internal extern static void DisableMeetingTimeErrorPrompt(int bDisable);

        /// <summary>
        /// This bool has no MarshalAs attribute, so it uses the runtime's default bool marshaling,
        /// unlike the one-byte booleans elsewhere in this class. It pairs with
        /// SetLiveStreamBtnClickedCallback.
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true)]
        internal extern static void WantHandleLiveStreamClickedEvent(bool bWantHandle);

        /// <summary>
        /// 使用者想要知道的即将开始推直播流的事件
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true)]
        internal extern static void SetLiveStreamBtnClickedCallback(LiveStreamBtnClickedCallback callback);

        /// <summary>
        /// 主持人开始直播推流
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true)]
        internal extern static int StartPushLiveStream(string strStreamingURL, string strStreamingKey, string strBroadcastURL);

        #endregion


        #region 演示相关
        /// <summary>
        /// Takes an int flag like the other visibility and disable switches, not a marshaled bool.
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true)]
        internal extern static void DisableViewerAnnotate(int isDisable);
        #endregion


        #region 网络连接方案相关
        /// <summary>
        /// Auto-detect is a one-byte bool; the host string and the 32-bit port follow it.
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true)]
        internal extern static void SetProxy([MarshalAs(UnmanagedType.I1, SizeConst = 1)]Boolean isAutoDetectProxy, string strProxyHost, Int32 nProxyPort);
        /// <summary>
        /// User and password are passed as plain UTF-16 strings. SetProxyUserFunc is the callback
        /// alternative, where the library asks for them instead.
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true)]
        internal extern static void SetProxyAuthentication(string strUser, string strPswd);
        #endregion


        #region 认证相关
        /// <summary>
        /// Registers a parameterless notification; keep the delegate alive like every other
        /// registered callback.
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true)]
        internal extern static void SetAuthIndentityExpiredCallback(IndentityExpiredCallback callback);

        #endregion

        #region 共享
        /// <summary>
        /// 检查共享一些特性是否支持。
        /// </summary>
        /// <param name="wetherCanShare">(out)指示是否支持共享。</param>
        /// <returns>错误代码</returns>
        /// <remarks>
        /// 此接口是一个帮助客户方便判断是否支持共享的接口。
        /// </remarks>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true)]
        internal extern static int CheckCanShare(ref bool wetherCanShare);

        /// <summary>
        /// 检查共享一些特性是否被限制。
        /// </summary>
        /// <param name="isShareDisabled">(out)指示共享是否被限制。</param>
        /// <returns>错误代码</returns>
        /// <remarks>
        /// 此接口是一个帮助客户方便判断是否支持共享的接口。
        /// </remarks>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true)]
        internal extern static int IsShareDisabled(ref bool isShareDisabled);

        /// <summary>
        /// 打开共享选择窗口。
        /// </summary>
        /// <returns>错误代码</returns>
        /// <remarks>
        /// 此接口是一个帮助客户不关心界面内容的接口。如果客户想要自主实现共享界面，请参照 Sample 实现。
        /// </remarks>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true)]
        internal extern static int ShowShareContentSelectWindow();
        #endregion

        #region 离开会议
        /// <summary>
        /// 离开当前会议(可选择离开或结束会议）。
        /// </summary>
        /// <param name="cmd">离会动作指令</param>
        /// <returns>是否成功</returns>
        /// <remarks>
        /// 当主持人需要结束会议供其他参会人员使用时，可以使用这个函数结束会议。
        /// </remarks>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true)]
        [return:MarshalAs(UnmanagedType.I1, SizeConst = 1)]
        internal extern static bool LeaveMeeting(LeaveCommand cmd);
        #endregion

        /// <summary>
        /// The ShareStatusCallback handler receives a status and a user id; keep the delegate
        /// referenced while sharing events can occur.
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true)]
        internal extern static void SetShareStatusCallback(ShareStatusCallback callback);


        /// <summary>
        /// The disable flag is marshaled as one byte, as with the other boolean switches here.
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true)]
        internal extern static void DisableAutoSetRecordingPath([MarshalAs(UnmanagedType.I1, SizeConst = 1)]Boolean bDisable);

        //枚举H323外呼设备
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true)]
        internal extern static void EnumCalloutH323Devices(EnumCalloutH323DevicesCallback callback, IntPtr lpParam);
        /// <summary>
        /// The string arguments arrive as raw pointers that are only read, never freed, here. A
        /// handler should copy them during the call. lpParam has the same IntPtr type as the
        /// enumerator's own lpParam argument.
        /// </summary>
        [UnmanagedFunctionPointerAttribute(CallingConvention.Cdecl)]
        internal delegate void EnumCalloutH323DevicesCallback(IntPtr wszName, IntPtr wszIPAddress, IntPtr wszE164Number, int nDeviceType, IntPtr lpParam);


        /// <summary>
        /// 直接设置当前用户在webinar房间属性是否自动转正（默认转正）。
        /// </summary>
        /// <param name="bAutoPromote">(in)是否允许转正</param>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true)]
        internal extern static void SetWebinarAttendeePromoteMode([MarshalAs(UnmanagedType.I1, SizeConst = 1)]Boolean bAutoPromote);

        /// <summary>
        /// Read-side counterpart of SetWebinarAttendeePromoteMode, with the same one-byte bool
        /// marshaling.
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true)]
        [return : MarshalAs(UnmanagedType.I1, SizeConst = 1)]
        internal extern static Boolean GetWebinarAttendeePromoteMode();

        /// <summary>
        /// Button click handler using the shared parameterless delegate type; it only reports the
        /// click and carries no mode value.
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true)]
        internal extern static void SetChangeWebinarAttendeePromoteModeBtnClickedCallback(VideoSDKButtonClickCallback callback);


        /// <summary>
        /// 设置界面显示或隐藏 true 显示， false 隐藏
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true)]
        internal extern static void setUICustomization(UICustomizationType type , Boolean bVisible);


        /// <summary>
        /// 获取界面显示的结果
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true)]
        [return: MarshalAs(UnmanagedType.I1, SizeConst = 1)]
        internal extern static Boolean getUICustomization(UICustomizationType type);


        /// <summary>
        /// `nType`的含义如下：0：麦克风。2：扬声器。5：摄像头。8：系统声音。（C/C++接口）
        /// </summary>
        [DllImport("bVideoSDK.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, ExactSpelling = true)]
        internal extern static Int32 GetCaptureEnableFlag(Int32 nType);
    }
}
