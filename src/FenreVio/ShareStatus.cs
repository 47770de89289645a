/*
 * Numbered sharing states: begin and end pairs, viewing, plus pause and resume.
 */
namespace FenreVio
{
    enum ShareStatus
    {
        SelfSendBegin = 0,
        SelfSendEnd = 1,
        OtherShareBegin = 2,
        OtherShareEnd = 3,
        ViewOtherSharing = 4,
        Pause = 5,
        Resume = 6
    }
}
