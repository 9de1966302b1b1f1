/*
 * Defines an Android notification contract: setup, sending with an optional time, receiving, and a
 * receipt event.
 */
using System;

namespace Syrovia.Droid
{
    internal interface INotificationManagerDroid
    {
        event EventHandler NotificationReceived;
        void Initialize();
        void SendNotification(string title, string message, DateTime? notifyTime = null);
        void ReceiveNotification(string title, string message);
    }
}
