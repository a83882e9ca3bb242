namespace CyleVia.PortalApp.Services.AliyunOssSdk.Util
{
    /// <summary>
    ///  Represents an action without value or reference type
    /// </summary>
    public delegate void OssAction();

    /// <summary>
    ///Represents an action of referencing T
    /// </summary>
    /// <typeparam name="T">generic T</typeparam>
    /// <param name="obj"></param>
    public delegate void OssAction<in T>(T obj);

    /// <summary>
    /// Represents a func of referencing T and returns TResult
    /// </summary>
    /// <typeparam name="T">generic T</typeparam>
    /// <typeparam name="TResult">generic TResult</typeparam>
    /// <param name="arg"></param>
    /// <returns>generic TResult</returns>
    public delegate TResult OssFunc<in T, out TResult>(T arg);
}
