using System;

namespace Syrovia
{
    /// <summary> 
    ///    EventArgs containing notification properties.
    /// </summary>
    public class NotificationEventArgs : EventArgs
    {
        ///<value>
        ///    Accessor for Title which is a part of NotificationEventArgs class
        ///</value>
        public string Title { get; set; }

        ///<value>
        ///     Accessor for Message which is a part of NotificationEventArgs class
        ///</value>
        public string Message { set; get; }
    }
}
