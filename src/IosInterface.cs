/// <summary>
/// Ios相关接口
/// </summary>
public class IosInterface : Singleton<IosInterface>
{
    /// <summary>
    /// This class has no iOS calls yet, and the constructor does nothing.
    /// </summary>
    public IosInterface()
    {

    }
}
