namespace SydaTia.Controls
{
    /// <summary>
    /// the type of time block is can not be selected
    /// </summary>
    public enum InvalidTimeBlockEnum
    {
        //occupied block
        Occupied,

        //today's past time block
        BeforeNow,

        /// <summary>
        /// None is last, so unlike most enums here the default value 0 is Occupied, not None.
        /// </summary>
        None
    }
}
