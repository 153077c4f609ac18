/*
 * Tracks whether the device has internet access and shows it by pointing the app-wide
 * InternetConnTemplate resource at either OfflineTemplate or EmptyTemplate. The constructor
 * subscribes to platform connectivity changes, then checks the current state once and shows the
 * offline view only if that check fails. Each change event updates IsInternetConnected and the
 * template on the UI dispatcher. A ConnectivityReturnedMessage goes out through the weak-reference
 * messenger only when access becomes Internet.
 */
using CommunityToolkit.Mvvm.Messaging;
using valraNix.Messages;
using Microsoft.Maui.Networking;
using System;
using System.Timers;
using Timer = System.Timers.Timer;

namespace valraNix.Helpers
{
    public class NetworkConnectivityHelper
    {
        /// <summary>
        /// Starts true, is replaced by the constructor's check, then by each Internet, None or
        /// Local event; Unknown and ConstrainedInternet leave it as it was.
        /// </summary>
        public bool IsInternetConnected = true;

        public NetworkConnectivityHelper()
        {
            // Subscribing before the initial check lets a change raised right after it still
            // update the state.
            Connectivity.ConnectivityChanged += OnConnectivityChanged;
            IsInternetConnected = CheckConnection();

            // When online at startup nothing is set, so the resource keeps its existing value.
            if (!IsInternetConnected)
            {
                SetInternetConnectionView(false);
            }
        }

        ~NetworkConnectivityHelper()
        {
            Connectivity.ConnectivityChanged -= OnConnectivityChanged;
        }
        public bool CheckConnection()
        {            
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                return true;
            }

            return false;
        }

        void OnConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            var access = e.NetworkAccess;
            var profiles = e.ConnectionProfiles;
            // Local access counts as offline; ConstrainedInternet and Unknown change neither the
            // flag nor the view.
            switch (access)
            {
                case NetworkAccess.Internet:                    
                    IsInternetConnected = true;
                    ShowInternetConnection(true);
                    // Only a return of internet is broadcast; losing it only swaps the view.
                    WeakReferenceMessenger.Default.Send(new ConnectivityReturnedMessage() { HasInternet = true });
                    break;
                case NetworkAccess.None:
                    IsInternetConnected = false;
                    ShowInternetConnection(false);
                    break;
                case NetworkAccess.Local:
                    IsInternetConnected = false;
                    ShowInternetConnection(false);
                    break;
                case NetworkAccess.Unknown:
                    Console.Write("A problem has occurred with your network connection.");
                    break;
                case NetworkAccess.ConstrainedInternet:
                    break;
            }
        }

        private void ShowInternetConnection(bool isInternetAvail)
        {
            SetInternetConnectionView(isInternetAvail);
        }
        public void SetInternetConnectionView(bool isInternetAvail)
        {
            // Dispatching onto the UI thread lets callers on any thread, including the event
            // handler, change the resource.
            Application.Current.Dispatcher.Dispatch(() =>
            {
                if (isInternetAvail)
                {
                    // Both template keys must already exist in the application resources for these
                    // lookups to succeed.
                    Application.Current.Resources["InternetConnTemplate"] = Application.Current.Resources["EmptyTemplate"];
                }
                else
                {
                    Application.Current.Resources["InternetConnTemplate"] = Application.Current.Resources["OfflineTemplate"];
                }
            });          
        }

        static void RemoveTopInternetConnView()
        {
            Application.Current.Resources["InternetConnTemplate"] = Application.Current.Resources["EmptyTemplate"];
        }

        private void StartTimerFor4Second()
        {
            var aTimer = new System.Timers.Timer();
            aTimer.Interval = 4000;
            aTimer.Enabled = true;
            aTimer.Elapsed += OnTimedEvent;
        }

        private static void OnTimedEvent(Object source, ElapsedEventArgs e)
        {
            try
            {
                (source as Timer).Enabled = false;
                (source as Timer).Dispose();

                Application.Current.Dispatcher.Dispatch(() =>
                {
                    RemoveTopInternetConnView();
                });
            }
            catch (Exception)
            {
                
            }
        }
    }
}
