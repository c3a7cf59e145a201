using System;
using System.IO;
using System.Threading;
using Briberio.Clients.Gateway.SDK;
using Briberio.Clients.Gateway.SDK.Core;
using Briberio.Clients.Gateway.SDK.Events;
using Briberio.Clients.Gateway.Server;
using Xunit;

namespace SolneDor.Tests.Gateway
{
    /// <summary>
    /// A gateway stand-in on a free loopback port and a connection to it, logged on as the test
    /// program does it.
    /// </summary>
    internal sealed class GatewayTestSession : IDisposable
    {
        public static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

        public GatewayServer Server;
        public int Port;
        public GatewayConnection Connection;

        public static GatewayTestSession Start()
        {
            GatewayTestSession lSession = new GatewayTestSession();
            lSession.Server = new GatewayServer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "gateway-data.xml"));
            lSession.Port = lSession.Server.Start(0);
            return lSession;
        }

        /// <summary>
        /// Starts the stand-in, logs on and, when a profile is named, loads its tree.
        /// </summary>
        public static GatewayTestSession LogOn(string aProfile = "Main")
        {
            GatewayTestSession lSession = Start();
            lSession.Connection = lSession.Connect("operator", "secret", AuthenticationStatus.LoggedIn);
            if (aProfile != null)
            {
                EventWaiter<ProfileEventArgs> lProfile = new EventWaiter<ProfileEventArgs>(e => e.EventType == ProfileEventType.ProfileReceived);
                lSession.Connection.ProfileService.ProfileEventReceived += lProfile.Handler;
                lSession.Connection.ProfileService.GetProfile(aProfile);
                lProfile.Wait();
            }
            return lSession;
        }

        /// <summary>
        /// A new connection that logs on and waits for the given outcome.
        /// </summary>
        public GatewayConnection Connect(string aUser, string aPassword, AuthenticationStatus aExpected)
        {
            GatewayConnection lConnection = new GatewayConnection();
            EventWaiter<AuthenticationEventArgs> lStatus = new EventWaiter<AuthenticationEventArgs>(e => true);
            lConnection.ProfileService.UserStatusChanged += lStatus.Handler;
            // The log on ends with the profile names.
            EventWaiter<ProfileEventArgs> lNames = new EventWaiter<ProfileEventArgs>(e => e.EventType == ProfileEventType.ProfileNamesReceived);
            lConnection.ProfileService.ProfileEventReceived += lNames.Handler;
            lConnection.Connect("127.0.0.1", Port);
            lConnection.LogOn(aUser, aPassword);
            Assert.Equal(aExpected, lStatus.Wait().Status);
            if (aExpected == AuthenticationStatus.LoggedIn)
            {
                lNames.Wait();
            }
            lConnection.ProfileService.UserStatusChanged -= lStatus.Handler;
            lConnection.ProfileService.ProfileEventReceived -= lNames.Handler;
            return lConnection;
        }

        public void Dispose()
        {
            if (Connection != null)
            {
                Connection.Disconnect();
            }
            Server.Dispose();
        }

        public static void WaitUntil(Func<bool> aCondition, string aWhat)
        {
            DateTime lEnd = DateTime.UtcNow + Timeout;
            while (!aCondition())
            {
                Assert.True(DateTime.UtcNow < lEnd, "timed out waiting for " + aWhat);
                Thread.Sleep(20);
            }
        }
    }

    /// <summary>
    /// Collects the events that match and waits for them with a timeout.
    /// </summary>
    internal sealed class EventWaiter<T> where T : class
    {
        private readonly Func<T, bool> _match;
        private readonly System.Collections.Concurrent.BlockingCollection<T> _events = new System.Collections.Concurrent.BlockingCollection<T>();

        public EventWaiter(Func<T, bool> aMatch)
        {
            _match = aMatch;
        }

        public void Handler(object aSender, T aArgs)
        {
            if (_match(aArgs))
            {
                _events.Add(aArgs);
            }
        }

        public T Wait()
        {
            T lArgs;
            Assert.True(_events.TryTake(out lArgs, GatewayTestSession.Timeout), "timed out waiting for " + typeof(T).Name);
            return lArgs;
        }

        public bool TryWait(TimeSpan aTimeout)
        {
            T lArgs;
            return _events.TryTake(out lArgs, aTimeout);
        }

        public void Clear()
        {
            T lArgs;
            while (_events.TryTake(out lArgs))
            {
            }
        }
    }
}
