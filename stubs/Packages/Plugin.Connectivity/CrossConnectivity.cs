/*
 * Stand-in for Plugin.Connectivity (Xam.Plugin.Connectivity is not served here).
 * CrossConnectivity.Current.IsConnected tells whether the phone has a network; it starts true.
 * The phone stand-in switches the network by setting IsConnected (its `network on|off` action):
 * a change raises ConnectivityChanged with the new state, on the thread that set it.
 */
using System;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static ConnectivityImplementation Current { get; } = new ConnectivityImplementation();
    }

    public class ConnectivityImplementation
    {
        bool _isConnected = true;

        public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        public bool IsConnected
        {
            get { return _isConnected; }
            set
            {
                if (_isConnected == value)
                {
                    return;
                }
                _isConnected = value;
                ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs { IsConnected = value });
            }
        }
    }
}

namespace Plugin.Connectivity.Abstractions
{
    public class ConnectivityChangedEventArgs : EventArgs
    {
        public bool IsConnected { get; set; }
    }
}
