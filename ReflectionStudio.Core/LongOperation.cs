namespace ReflectionStudio.Core.Helpers
{
    using System;
    using System.Windows;
    using System.Windows.Input;
    using ReflectionStudio.Core.Events;

    /// <summary>
    /// While it lasts, the element shows the wait cursor; its message goes out as status.
    /// </summary>
    public class LongOperation : IDisposable
    {
        private readonly FrameworkElement element;

        private readonly Cursor cursor;

        public LongOperation(FrameworkElement element, string message)
        {
            this.element = element;
            cursor = element.Cursor;
            element.Cursor = Cursors.Wait;
            EventDispatcher.Instance.RaiseStatus(message, StatusEventType.Start);
        }

        public void Dispose()
        {
            element.Cursor = cursor;
        }
    }
}
