using System;
using SolneDor.IVS;
using SolneDor.IVS.Events;
using Xunit;

namespace SolneDor.Tests.Base
{
    /// <summary>
    /// The event type an argument class sets when a sender creates it must be the key under
    /// which the receiver's type map (IVSEventArgs.GetType) finds that same class again.
    /// These are the types whose spellings differed between the map and the classes.
    /// </summary>
    public class EnumsEventTypeTests
    {
        [Theory]
        [InlineData(typeof(LicenseChangedSucceededEventArgs))]
        [InlineData(typeof(LicenseChangedFailedEventArgs))]
        [InlineData(typeof(ThirdPartyEventArgs))]
        [InlineData(typeof(VideoSourceArchiveStartArgs))]
        [InlineData(typeof(VideoSourceArchiveStopArgs))]
        [InlineData(typeof(VideoSourceUserExportSingleArgs))]
        [InlineData(typeof(VideoSourceUserExportSequenceArgs))]
        [InlineData(typeof(VideoSourceAutomatedExportArgs))]
        [InlineData(typeof(LoggingEventArgs))]
        public void EventSentUnderItsTypeIsReadBackAsTheSameClass(Type argsType)
        {
            var sent = (IVSEventArgs)Activator.CreateInstance(argsType);

            IVSEventArgs received = IVSEventArgs.Deserialize(7, sent.Type, 11, 13, 0, sent.Cnf);

            Assert.NotNull(received);
            Assert.IsType(argsType, received);
            Assert.Equal(sent.Type, received.Type);
        }
    }
}
