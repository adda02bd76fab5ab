/// <summary>
///数据模块基类
/// </summary>
public interface IDataModuleBase
{
    /// <summary>
    /// Implementers must supply all three members; none has a default body.
    /// </summary>
    string GetName();
    void OnRegister();
    void OnUnregister();
}
