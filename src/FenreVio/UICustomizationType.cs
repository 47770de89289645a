/*
 * Numbered keys, zero to four, each naming a button or panel visibility setting.
 */
namespace FenreVio
{
    enum UICustomizationType
    {
        MeetingPanelVisible = 0,
        InViteButtonVisible = 1,
        ShareButtonVisible = 2,
        RecordButtonVisible = 3,
        ChatButtonVisible = 4
    }
}
