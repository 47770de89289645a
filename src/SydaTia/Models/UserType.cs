namespace SydaTia.Models {
    /// <summary>
    /// 用户类型
    /// </summary>
    public enum UserType
    {
        //所有
        All = 0,
        //共享
        Shared = 1,
        //专享
        Privated = 2
    }
}
