using System;

namespace KReaBusinessLibraryV6
{
    /// <summary>
    /// Listener of an <see cref="IEventSource{T}"/>, linked to it by <see cref="Tools.SubscribeSinkToSource{T}"/>.
    /// </summary>
    public interface IEventSink<T> : IEventSinkBase
    {
        /// <summary>Asks the source to send its data to save.</summary>
        event Action<IEventSinkBase> NeedSaveTo;

        /// <summary>Tells the sources of the given type (all if null) that the sink goes away.</summary>
        event Action<IEventSinkBase, Type> Dies;

        /// <summary>Called when the source has changed.</summary>
        void OnDataUpdated(T source);

        /// <summary>Called when the source sends its data to save.</summary>
        void OnSaveToData(T source);

        /// <summary>Called when the source asks the sink to unsubscribe.</summary>
        void OnShallUnsubscribe(T source);
    }
}
