using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using Briberio.Clients.Gateway.SDK;
using Briberio.Clients.Gateway.SDK.Core;
using Briberio.Clients.Gateway.SDK.Events;
using Briberio.Clients.Gateway.SDK.Recorder;
using Briberio.Clients.Gateway.Server;
using Xunit;

namespace SolneDor.Tests.Gateway
{
    /// <summary>
    /// The rules the gateway jobs rest on: log on refusal, the password change, the wire headers
    /// and the activity tables.
    /// </summary>
    public class GatewayRuleTests
    {
        [Fact]
        public void WrongPasswordOrUnknownUserIsRefused()
        {
            using (GatewayTestSession lSession = GatewayTestSession.Start())
            {
                GatewayConnection lWrong = lSession.Connect("operator", "Secret", AuthenticationStatus.InvalidPassword);
                Assert.Equal(UserStatus.LogOnError, lWrong.ProfileService.UserStatus);
                lWrong.Disconnect();
                GatewayConnection lUnknown = lSession.Connect("nobody", "secret", AuthenticationStatus.UserUnauthorized);
                lUnknown.Disconnect();
            }
        }

        [Fact]
        public void PasswordChangeWithWrongOldPasswordFailsToDecrypt()
        {
            using (GatewayTestSession lSession = GatewayTestSession.LogOn(null))
            {
                ProfileService lProfiles = lSession.Connection.ProfileService;
                EventWaiter<UserSettingsEventArgs> lReply = new EventWaiter<UserSettingsEventArgs>(e => true);
                lProfiles.UserSettingsResponse += lReply.Handler;
                lProfiles.UpdateSettings("not the password", "other");
                Assert.Equal(UserSettingsStatus.PasswordDecryptionFailed, lReply.Wait().Status);
                lSession.Connect("operator", "secret", AuthenticationStatus.LoggedIn).Disconnect();
            }
        }

        [Fact]
        public void RefusedRequestIsReportedAsSessionError()
        {
            using (GatewayTestSession lSession = GatewayTestSession.LogOn(null))
            {
                EventWaiter<System.IO.ErrorEventArgs> lErrors = new EventWaiter<System.IO.ErrorEventArgs>(e => true);
                lSession.Connection.SessionError += lErrors.Handler;
                lSession.Connection.ProfileService.GetProfile("Other");
                var lRefusal = Assert.IsType<Briberio.Clients.Gateway.SDK.Exceptions.RequestValidationException>(lErrors.Wait().GetException());
                Assert.Equal("Request 'user/profile' refused by the gateway: InvalidProfile", lRefusal.Message);
                Assert.Null(lSession.Connection.ProfileService.CurrentProfile);
            }
        }

        [Fact]
        public void HeadersSplitAtFirstColonIgnoreCaseAndKeepLastValue()
        {
            byte[] lBlock = Encoding.UTF8.GetBytes("xx\r\nResponse: video/stream\r\nTime: 12:30\r\nno colon here\r\nCid: 1\r\ncid: 2 \r\nÄäkköset: ö\r\n");
            StringDictionary lHeaders = new ProtocolHandler().ParseHeaders(lBlock, 4, lBlock.Length - 4);
            Assert.Equal("video/stream", lHeaders["response"]);
            Assert.Equal("12:30", lHeaders["Time"]);
            Assert.Equal("2", lHeaders["CID"]);
            Assert.Equal("ö", lHeaders["Ääkköset"]);
            Assert.Equal(4, lHeaders.Count);
        }

        [Fact]
        public void MessageIsLengthPrefixedAndEscapedInParameterOrder()
        {
            Message lMessage = new Message("user/logon");
            lMessage.AddParameter("uid", "bob smith");
            lMessage.AddParameter("pass", "a&b=c");
            lMessage.AddParameter("speed", 2);
            List<Packet> lPackets = new ProtocolHandler().BuildMessage(lMessage).ToList();
            string lText = Encoding.ASCII.GetString(lPackets[1].GetData(), lPackets[1].Offset, lPackets[1].Length);
            Assert.Equal("user/logon?uid=bob%20smith&pass=a%26b%3Dc&speed=2", lText);
            Assert.Equal(BitConverter.GetBytes(lText.Length), lPackets[0].GetData());
        }

        [Fact]
        public void MonthAndYearTablesDecodeWideCells()
        {
            using (GatewayTestSession lSession = GatewayTestSession.LogOn())
            {
                CameraActivityChannel lCamera = lSession.Connection.RecorderService.CreateCameraActivityChannel("cam-1");
                EventWaiter<ActivitySearchEventArgs> lResults = new EventWaiter<ActivitySearchEventArgs>(e => true);
                lCamera.ActivitySearchEventReceived += lResults.Handler;

                // Last year's tables are complete; an hour's motion exceeds one byte and a day's two.
                int lYear = DateTime.Now.Year - 1;
                int[] lHourSums = Enumerable.Range(0, 24).Select(h => Enumerable.Range(0, 60).Sum(m => GatewaySession.MotionSeconds(h, m))).ToArray();
                Assert.True(lHourSums.Max() > 255);

                lCamera.SearchActivity(new DateTime(lYear, 2, 1), SearchType.Month);
                ActivitySearchEventArgs lMonth = lResults.Wait();
                Assert.Equal(ActivitySearchStatus.Success, lMonth.StatusCode);
                Assert.Equal(33, lMonth.RowCount);
                Assert.Equal(24, lMonth.ColumnCount);
                int lFebruaryDays = DateTime.DaysInMonth(lYear, 2);
                for (int lHour = 0; lHour < 24; lHour++)
                {
                    Assert.Equal(lHourSums[lHour], lMonth.GetValue(0, lHour));
                    Assert.Equal(0, lMonth.GetValue(lFebruaryDays, lHour));
                }
                Assert.Equal(lHourSums.Sum(), lMonth.GetRowSum(lFebruaryDays - 1));
                Assert.Equal(lHourSums.Count(s => s > 0), lMonth.GetTimeSum(0));

                lCamera.SearchActivity(new DateTime(lYear, 1, 1), SearchType.Year);
                ActivitySearchEventArgs lYearTable = lResults.Wait();
                Assert.Equal(12, lYearTable.RowCount);
                Assert.Equal(lHourSums.Sum(), lYearTable.GetValue(11, 30));
                Assert.Equal(0, lYearTable.GetValue(10, 30));
                Assert.Equal(30, lYearTable.GetTimeSum(10));
            }
        }

        [Fact]
        public void SearchForUnknownCameraReportsItsStatus()
        {
            using (GatewayTestSession lSession = GatewayTestSession.LogOn())
            {
                CameraActivityChannel lCamera = lSession.Connection.RecorderService.CreateCameraActivityChannel("out-1");
                EventWaiter<ActivitySearchEventArgs> lResults = new EventWaiter<ActivitySearchEventArgs>(e => true);
                lCamera.ActivitySearchEventReceived += lResults.Handler;
                lCamera.SearchActivity(DateTime.Now, SearchType.Day);
                ActivitySearchEventArgs lResult = lResults.Wait();
                Assert.Equal(ActivitySearchStatus.InvalidProfileId, lResult.StatusCode);
                Assert.Equal("No such camera", lResult.ErrorMessage);
            }
        }
    }
}
