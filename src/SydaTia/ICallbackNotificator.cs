/*
 * Callback contract that passes callout and H323 parse outcomes as raw integer codes.
 */
namespace SydaTia
{
    public interface ICallbackNotificator
    {
        void CalloutUserStatusChanged(int phoneStatus, int failedReason);

        void CalloutStatusNotifyCallback(int callOutStatus);

        void ParseH323Callback(int parsingResult);
    }
}
