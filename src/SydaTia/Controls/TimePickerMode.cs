/*
 * Two modes for a time picker: display only or edit.
 */
namespace SydaTia.Controls
{
    public enum TimePickerMode
    {
        Display,

        Edit
    }
}
