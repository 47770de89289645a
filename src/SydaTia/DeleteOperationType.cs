/*
 * Delete targets with explicit values: appointment is 0, video file is 1.
 */
namespace SydaTia
{
    public enum DeleteOperationType
    {
        Appointment = 0,
        VideoFile = 1
    }
}
