using System;

namespace KReaBusinessLibraryV6
{
    /// <summary>
    /// Object that tells its <see cref="IEventSink{T}"/> listeners when it changes.
    /// </summary>
    public interface IEventSource<T>
    {
        /// <summary>Raised when the source has changed.</summary>
        event Action<T> Updated;

        /// <summary>Raised when the source sends its data to save.</summary>
        event Action<T> SaveTo;

        /// <summary>Raised when the listeners must unsubscribe.</summary>
        event Action<T> ShallUnsubscribe;

        /// <summary>Answers a sink that asks for the data to save.</summary>
        void OnNeedSaveTo(IEventSinkBase i_mySinkObject);

        /// <summary>Answers a sink that goes away.</summary>
        void OnDies(IEventSinkBase i_myObject, Type mySourceType);
    }
}
