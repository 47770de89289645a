/*
 * Prompt window operations, plus a conference status in which value 1 has no named member.
 */
using SydaTia.ViewModels;
using Newtonsoft.Json;

namespace SydaTia {
    public enum ScheduleSuccessPromptWindowOperation {
        Invite, Confirm
    }
}

namespace SydaTia.Models.Response {
    public enum ConfStatus
    {
        Success = 0,
        Progressing =2
    }
}
