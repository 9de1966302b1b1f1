// Stand-in for Xamarin.Forms' Application (Current, MainPage, Properties, Resources, life cycle, modal stack),
// Device, MessagingCenter, Command and Forms.Init.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms.StandIn;

namespace Xamarin.Forms
{
    public class Application : Element
    {
        readonly List<Page> modalStack = new List<Page>();
        Page mainPage;
        ResourceDictionary resources;

        public Application()
        {
            Current = this;
        }

        public static Application Current { get; set; }

        // Setting the main page replaces the whole screen.
        public Page MainPage
        {
            get => mainPage;
            set
            {
                Adopt(mainPage, value);
                mainPage = value;
                OnPropertyChanged();
                Phone.UpdateShownPage();
            }
        }

        public ResourceDictionary Resources
        {
            get => resources ??= new ResourceDictionary();
            set => resources = value;
        }

        internal bool HasResources => resources != null;

        internal IReadOnlyList<Page> ModalStack => modalStack;

        // The main page, then the modal pages, lowest first.
        public override IReadOnlyList<Element> LogicalChildren =>
            (mainPage == null ? new Element[0] : new Element[] { mainPage }).Concat(modalStack).ToList();

        protected virtual void OnStart()
        {
        }

        protected virtual void OnSleep()
        {
        }

        protected virtual void OnResume()
        {
        }

        public void SendStart() => OnStart();

        internal void PushModal(Page page)
        {
            if (page.Parent != null)
                throw new InvalidOperationException("Page must not already have a parent.");
            modalStack.Add(page);
            page.Parent = this;
            Phone.UpdateShownPage();
        }

        internal Page PopModal()
        {
            if (modalStack.Count == 0)
                return null;
            var page = modalStack[modalStack.Count - 1];
            modalStack.RemoveAt(modalStack.Count - 1);
            page.Parent = null;
            Phone.UpdateShownPage();
            return page;
        }
    }

    public static class Device
    {
        /// <summary>
        /// Always "Android" in this stub, whereas Forms reports the platform the app is running on.
        /// </summary>
        public static string RuntimePlatform => "Android";

        // Runs the action on the UI thread: posted to the phone's main-thread context, inline when there is none.
        public static void BeginInvokeOnMainThread(Action action)
        {
            var context = Phone.MainThread;
            if (context == null)
                action();
            else
                context.Post(_ => action(), null);
        }

        public static void OpenUri(Uri uri)
        {
            Phone.Open(uri.ToString());
        }
    }

    public static class MessagingCenter
    {
        sealed class Subscription
        {
            public object Subscriber;
            public string Message;
            public Type SenderType;
            public Type ArgsType;
            public Action<object, object> Callback;
        }

        /// <summary>
        /// Subscribers are held by strong references, and this stub has no Unsubscribe. Forms'
        /// MessagingCenter holds subscribers by weak references and lets them unsubscribe.
        /// </summary>
        static readonly List<Subscription> Subscriptions = new List<Subscription>();

        public static void Subscribe<TSender, TArgs>(object subscriber, string message, Action<TSender, TArgs> callback,
            TSender source = null) where TSender : class
        {
            lock (Subscriptions)
            {
                Subscriptions.Add(new Subscription
                {
                    Subscriber = subscriber,
                    Message = message,
                    SenderType = typeof(TSender),
                    ArgsType = typeof(TArgs),
                    Callback = (sender, args) =>
                    {
                        if (source == null || ReferenceEquals(source, sender))
                            callback((TSender)sender, (TArgs)args);
                    }
                });
            }
        }

        public static void Send<TSender, TArgs>(TSender sender, string message, TArgs args) where TSender : class
        {
            List<Subscription> matching;
            lock (Subscriptions)
            {
                matching = Subscriptions.Where(s => s.Message == message && s.SenderType == typeof(TSender)
                    && s.ArgsType == typeof(TArgs)).ToList();
            }
            foreach (var subscription in matching)
                subscription.Callback(sender, args);
        }
    }

    public sealed class Command : ICommand
    {
        readonly Action execute;

        public Command(Action execute)
        {
            this.execute = execute;
        }

        /// <summary>
        /// Handlers are dropped here. Forms' Command keeps them and raises the event from
        /// ChangeCanExecute. CanExecute always being true matches a Forms Command built without a
        /// canExecute function.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter) => true;
        public void Execute(object parameter) => execute();
    }

    public static class Forms
    {
        // What the Android head calls before loading the application; nothing needs setting up here.
        public static void Init()
        {
        }
    }
}
