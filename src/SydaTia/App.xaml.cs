/*
 * Logs in with the login name and password given on the command line and copies the account's
 * settings into static properties that the other windows read. It then makes sure a log folder and
 * a screenshot folder setting exist, starts the native meeting SDK and shows the MainWindow. Any
 * failure before the MainWindow exists shows a message box and shuts the program down. The SDK's
 * toolbar clicks and share status changes arrive through native callbacks and are queued onto the
 * UI thread. There they drive the timer, screenshot and promote-mode windows, and the share status
 * starts or stops the timer by the saved rules. Application_Exit releases the SDK only if it was
 * started.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using FenreVio;
using NLog;
using SydaTia.Models.Response;
using SydaTia.Service;
using SydaTia.ViewModels;

namespace SydaTia
{
    /// <summary>
    /// The start: SydaTia.exe &lt;loginName&gt; &lt;password&gt;. Logs in to the web service, fills the
    /// account's members below, joins the meeting SDK's toolbar and shows the MainWindow.
    /// </summary>
    public partial class App : Application
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The SDK calls these delegates from native code, so each stays referenced here for as long
        /// as the SDK may call it.
        /// </summary>
        private static SafeNativeMethods.CallbackDelegateAuthenticationReturn authenticationReturnCallback;
        /// <summary>
        /// These are assigned in InitializeMeetingSdk before being handed to the SDK. A delegate
        /// held only by a local would become collectable once that method returned, while native
        /// code still keeps a pointer to it.
        /// </summary>
        private static SafeNativeMethods.VideoSDKButtonClickCallback timerButtonClickCallback;
        private static SafeNativeMethods.VideoSDKButtonClickCallback screenshotButtonClickCallback;
        private static SafeNativeMethods.VideoSDKButtonClickCallback promoteModeButtonClickCallback;
        private static SafeNativeMethods.ShareStatusCallback shareStatusCallback;

        /// <summary>
        /// Created on the first promote-mode click and reused after that. It is only touched inside
        /// actions queued by RunOnUIThread.
        /// </summary>
        private static WebinarAttendeePromoteModeWindow promoteModeWindow;
        /// <summary>
        /// Set only after InitializeSDK returns without DllNotFoundException, so Application_Exit
        /// never calls ReleaseSdk when the DLL was missing.
        /// </summary>
        private static bool isSdkInitialized;

        /// <summary>
        /// Built in OnStartup from the command-line credentials before any request is made. It
        /// stays null if the program stops at the argument check.
        /// </summary>
        internal static ConferenceService ConferenceService { get; private set; }

        /// <summary>
        /// Holds the first command-line argument as given; any argument after the second is
        /// ignored.
        /// </summary>
        public static string UserName { get; private set; }

        public static string Password { get; private set; }

        /// <summary>
        /// This and the account properties below are set in OnStartup from the AccountInfoModel
        /// returned at login and are not refreshed by the code here.
        /// </summary>
        public static string NickName { get; private set; }

        public static AccountType AccountType { get; private set; }

        public static bool IsExclusiveUserInConcurrentSite { get; private set; }

        public static bool SupportLiveStreaming { get; private set; }

        public static bool SupportEnterpriseWebcast { get; private set; }

        public static bool SupportCustomWebcast { get; private set; }

        public static bool IsSiteSupportWatermark { get; private set; }

        public static bool IsSupportInterpretation { get; private set; }

        public static bool IsMeetingAutoIncreaseCapacity { get; private set; }

        public static int MeetingInitCapacity { get; private set; }

        public static int MeetingMaxCapacity { get; private set; }

        public static int PrivateMeetingRoomCapacity { get; private set; }

        /// <summary>
        /// Order matters here: the arguments are checked, then the login runs, the account is
        /// copied, the folders are prepared, the SDK is started and last the MainWindow is shown.
        /// Every early exit calls Shutdown and then returns, because Shutdown does not stop the
        /// rest of this method from running.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            if (e.Args.Length < 2)
            {
                ShowStartMessage(FindResource("App_Usage").ToString());
                Shutdown();
                return;
            }

            UserName = e.Args[0];
            Password = e.Args[1];
            // The service is built before GetAccountInfo is called, because the catch below and
            // later pages use this instance.
            ConferenceService = new ConferenceService(UserName, Password);

            AccountInfoModel account;
            string errorMsg;
            // Only RalbeVikNetworkException is caught; any other exception from the login leaves
            // OnStartup unhandled.
            try
            {
                account = ConferenceService.GetAccountInfo(out errorMsg);
            }
            catch (RalbeVikNetworkException ex)
            {
                logger.Error(ex, "The web service cannot be reached.");
                ShowStartMessage(FindResource("App_ServiceUnreachable").ToString());
                Shutdown();
                return;
            }

            // A null account means the service refused the login. Its reason, from errorMsg, goes
            // on a second line under the localized text.
            if (account == null)
            {
                ShowStartMessage(FindResource("App_LoginRefused").ToString() + "\n" + errorMsg);
                Shutdown();
                return;
            }

            NickName = account.NickName;
            AccountType = account.AccountType;
            IsExclusiveUserInConcurrentSite = account.IsExclusiveUserInConcurrentSite;
            SupportLiveStreaming = account.SupportLiveStreaming;
            SupportEnterpriseWebcast = account.SupportEnterpriseWebcast;
            SupportCustomWebcast = account.SupportCustomWebcast;
            IsSiteSupportWatermark = account.IsSiteSupportWatermark;
            IsSupportInterpretation = account.IsSupportInterpretation;
            IsMeetingAutoIncreaseCapacity = account.IsMeetingAutoIncreaseCapacity;
            MeetingInitCapacity = account.MeetingInitCapacity;
            MeetingMaxCapacity = account.MeetingMaxCapacity;
            PrivateMeetingRoomCapacity = account.PrivateMeetingRoomCapacity;

            // AdvancedSettingsWindow keeps its screenshot log in this folder.
            Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "RalbeVikLog"));

            // An empty path would make the screenshots land under the drive's root.
            if (string.IsNullOrEmpty(SydaTia.Properties.Settings.Default.ScreenshotsSavePath))
            {
                // The default is saved at once, so the next start finds a path already set and
                // skips this step.
                SydaTia.Properties.Settings.Default.ScreenshotsSavePath = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
                SydaTia.Properties.Settings.Default.Save();
            }

            // This runs before the MainWindow is created. If bVideoSDK.dll is missing, it returns
            // early and startup goes on without the meeting tools.
            InitializeMeetingSdk();

            MainWindow = new MainWindow();
            // Closing the MainWindow ends the program even while the timer, settings or
            // promote-mode windows are still open.
            ShutdownMode = ShutdownMode.OnMainWindowClose;
            MainWindow.Show();
        }

        /// <summary>
        /// The check on isSdkInitialized keeps ReleaseSdk from being called into a DLL that failed
        /// to load.
        /// </summary>
        private void Application_Exit(object sender, ExitEventArgs e)
        {
            if (isSdkInitialized)
            {
                SafeNativeMethods.ReleaseSdk();
            }
        }

        /// <summary>
        /// A message before the MainWindow exists, so it has no owner.
        /// </summary>
        private static void ShowStartMessage(string message)
        {
            // ShowDialog blocks until the user closes the box, so the Shutdown call after each
            // ShowStartMessage only runs once the message has been read.
            var messageBox = new AppMessageBox();
            messageBox.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            messageBox.Message = message;
            messageBox.ShowDialog();
        }

        /// <summary>
        /// Starts the meeting SDK and joins its toolbar's timer, screenshot and webinar promote-mode
        /// buttons and its share status to the in-meeting windows. Without bVideoSDK.dll the program
        /// runs on and the meeting tools stay unavailable.
        /// </summary>
        private void InitializeMeetingSdk()
        {
            // The comparison is ordinal and case-sensitive. "zh-cn" selects Simplified Chinese,
            // while "zh-CN" or any other value selects English.
            SDK_LANGUAGE_ID language = SydaTia.Properties.Settings.Default.Culture == "zh-cn"
                ? SDK_LANGUAGE_ID.LANGUAGE_Chinese_Simplified : SDK_LANGUAGE_ID.LANGUAGE_English;
            try
            {
                // Only DllNotFoundException is handled; other load or entry-point errors propagate
                // out of OnStartup.
                SafeNativeMethods.InitializeSDK(Marshal.GetHINSTANCE(typeof(App).Module), 0, 0, "SydaTia", string.Empty, (int)language);
            }
            catch (DllNotFoundException ex)
            {
                logger.Error(ex, "bVideoSDK.dll is not installed: the meeting tools are unavailable.");
                return;
            }

            // Set right after a successful init, before the later SDK calls, so Application_Exit
            // still releases the SDK if one of those calls throws.
            isSdkInitialized = true;

            // The authentication result is only logged and nothing waits for it. The handler is
            // registered before AuthSdk so that the result has somewhere to go.
            authenticationReturnCallback = result => logger.Info("AuthSdk result: " + result);
            SafeNativeMethods.SetAuthenticationReturn(authenticationReturnCallback);
            SafeNativeMethods.AuthSdk(SydaTia.Properties.Settings.Default.SdkChannelId, SydaTia.Properties.Settings.Default.SdkKey);

            SafeNativeMethods.SetTimerButtonVisibility(1);
            SafeNativeMethods.SetScreenshotButtonVisibility(1);

            // Native callbacks may come on a thread other than the UI thread, so each one only
            // queues its work. A timer click calls CheckNeedReset, the same call the "StartTimer"
            // share rule makes.
            timerButtonClickCallback = () => RunOnUIThread(() => MeetingTimerWindow.getInstance().CheckNeedReset());
            SafeNativeMethods.SetTimerButtonClickCallback(timerButtonClickCallback);

            screenshotButtonClickCallback = () => RunOnUIThread(() => AdvancedSettingsWindow.getInstance().SingleScreenshots(""));
            SafeNativeMethods.SetScreenshotButtonClickCallback(screenshotButtonClickCallback);

            promoteModeButtonClickCallback = () => RunOnUIThread(ShowPromoteModeWindow);
            SafeNativeMethods.SetChangeWebinarAttendeePromoteModeBtnClickedCallback(promoteModeButtonClickCallback);

            // The userId is ignored. The status is cast to ShareStatus, and values outside the
            // four cases in ApplyShareStatusRule do nothing.
            shareStatusCallback = (status, userId) => RunOnUIThread(() => ApplyShareStatusRule((ShareStatus)status));
            SafeNativeMethods.SetShareStatusCallback(shareStatusCallback);
        }

        private static void RunOnUIThread(Action action)
        {
            // BeginInvoke returns at once, so the native callback is not blocked while the window
            // code runs later on the UI thread.
            Current.Dispatcher.BeginInvoke(action);
        }

        /// <summary>
        /// One window, which hides itself on close.
        /// </summary>
        private static void ShowPromoteModeWindow()
        {
            if (promoteModeWindow == null)
            {
                promoteModeWindow = new WebinarAttendeePromoteModeWindow();
            }

            // Activate brings the window forward when it is already showing behind others.
            promoteModeWindow.Show();
            promoteModeWindow.Activate();
        }

        /// <summary>
        /// The timer rules saved on AdvancedSettingsWindow's Timer tab.
        /// </summary>
        private static void ApplyShareStatusRule(ShareStatus status)
        {
            // Each event reads its own setting and acts only on the matching word. For example,
            // with SelfStartShareOperation set to "StartTimer", starting your own share calls
            // CheckNeedReset. The value "StopTimer" saved under a start event does nothing,
            // because the start cases only test for "StartTimer".
            var settings = SydaTia.Properties.Settings.Default;
            switch (status)
            {
                case ShareStatus.SelfSendBegin:
                    StartTimerIf(settings.SelfStartShareOperation);
                    break;
                case ShareStatus.SelfSendEnd:
                    StopTimerIf(settings.SelfStopShareOperation);
                    break;
                case ShareStatus.OtherShareBegin:
                    StartTimerIf(settings.OtherStartShareOperation);
                    break;
                case ShareStatus.OtherShareEnd:
                    StopTimerIf(settings.OtherStopShareOperation);
                    break;
            }
        }

        private static void StartTimerIf(string operation)
        {
            // The match is exact and case-sensitive; any other value, or null, leaves the timer
            // alone.
            if (operation == "StartTimer")
            {
                MeetingTimerWindow.getInstance().CheckNeedReset();
            }
        }

        private static void StopTimerIf(string operation)
        {
            if (operation == "StopTimer")
            {
                MeetingTimerWindow.getInstance().ChangeTimerState(2);
            }
        }
    }
}
