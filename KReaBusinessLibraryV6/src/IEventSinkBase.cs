namespace KReaBusinessLibraryV6
{
    /// <summary>
    /// Any object that listens to an <see cref="IEventSource{T}"/>.
    /// </summary>
    public interface IEventSinkBase
    {
    }
}
