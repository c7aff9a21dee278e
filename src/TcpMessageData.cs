/// <summary>
/// Abstract base with only an empty parameterless constructor.
/// </summary>
public abstract class TcpMessageData
{
    public TcpMessageData()
    {
    }
}
