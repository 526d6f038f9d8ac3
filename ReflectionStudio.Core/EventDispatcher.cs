namespace ReflectionStudio.Core.Events
{
    using System;

    public enum StatusEventType
    {
        Start,
        End
    }

    /// <summary>
    /// Hands status messages on to whoever listens, such as the status line of the program's window.
    /// </summary>
    public class EventDispatcher
    {
        public static readonly EventDispatcher Instance = new EventDispatcher();

        public event Action<string, StatusEventType> StatusChanged;

        public void RaiseStatus(string message, StatusEventType type)
        {
            Action<string, StatusEventType> handler = StatusChanged;
            if (handler != null)
            {
                handler(message, type);
            }
        }
    }
}
