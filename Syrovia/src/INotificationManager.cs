/*
 * Notification service contract: initialize, send a titled message now or at an optional time,
 * receive one, and expose a received event.
 */
using System;
using Xamarin.Forms;

namespace Syrovia
{
    public interface INotificationManager
    {
        event EventHandler NotificationReceived;
        void Initialize();
        void SendNotification(string title, string message, DateTime? notifyTime = null);
        void ReceiveNotification(string title, string message);
    }
}
