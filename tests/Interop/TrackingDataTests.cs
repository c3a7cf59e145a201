using System;
using System.Collections.Generic;
using GarneRia;
using SolneDor.IVS.Globals;
using Xunit;

namespace SolneDor.Tests.Interop
{
    public class TrackingDataTests
    {
        private static OV_Target target(uint id, float x)
        {
            var t = new OV_Target { targetId = id, equalId = id + 100, classificationType = OV_TARGET_CLASSIFICATION.TARGET_CLASSIFICATION_HUMAN };
            t.boundingBox = new OV_RectangleF { x = x, y = 0.25f, width = 0.125f, height = 0.5f };
            t.centroid = new OV_PointF { x = x + 0.0625f, y = 0.5f };
            t.footPrint = new OV_PointF { x = x + 0.0625f, y = 0.75f };
            return t;
        }

        [Fact]
        public void TargetsSurviveTheTFrameRoundTrip()
        {
            OV_Target[] sent = { target(7, 0.125f), target(8, 0.5f) };

            byte[] tframe = TrackingData.CreateTFrame(TrackingData.MultipleTargetToByteArray(sent), 123456789L);
            List<byte[]> rest;
            OV_TargetWithColor[] received = TrackingData.CreateTargetsFromTFrame(tframe, out rest);

            Assert.Equal(2, received.Length);
            Assert.Empty(rest);
            for (int i = 0; i < sent.Length; i++)
            {
                Assert.Equal(sent[i], received[i].target);
                Assert.Equal(0, received[i].colorIndex);
            }

            // A frame of the header alone carries no targets.
            received = TrackingData.CreateTargetsFromTFrame(TrackingData.CreateTFrame(new byte[0], 123456789L), out rest);
            Assert.Empty(received);
            Assert.Empty(rest);
        }

        [Fact]
        public void AlertTargetsGetColourOneAndOtherRecordsGoToRest()
        {
            byte[] body = TrackingData.AddTargetByteArrayToMultipleTargetByteArray(new byte[0], TrackingData.SingleAlertTargetToByteArray(target(3, 0.25f)), 1);
            body = TrackingData.AddTargetByteArrayToMultipleTargetByteArray(body, TrackingData.RuleCountToByteArray(42L, 5L), 1);

            List<byte[]> rest;
            OV_TargetWithColor[] received = TrackingData.ByteArrayToMultipleTargets(body, out rest);

            Assert.Single(received);
            Assert.Equal(1, received[0].colorIndex);
            Assert.Equal(3u, received[0].target.targetId);
            Assert.Single(rest);
            Assert.Equal(42L, BitConverter.ToInt64(rest[0], 12));
            Assert.Equal(5L, BitConverter.ToInt64(rest[0], 20));
        }

        [Fact]
        public void RecordCountOutsideOneToHundredYieldsNothing()
        {
            byte[] body = TrackingData.MultipleTargetToByteArray(new[] { target(1, 0f) });
            BitConverter.GetBytes(101L).CopyTo(body, 8);

            List<byte[]> rest;
            Assert.Empty(TrackingData.ByteArrayToMultipleTargets(body, out rest));
            Assert.Empty(rest);
        }

        [Fact]
        public void RuleRecordCarriesTypeCodeAndFixedDescriptionLength()
        {
            var rule = new OV_Rule();
            rule.ruleDescription.type = OV_EVENT_TYPE.OV_CountEvent;
            rule.ruleDescription.description = new byte[472];
            rule.ruleDescription.description[0] = 9;
            string error = "";

            byte[] record = TrackingData.SingleRuleToByteArray(rule, ref error);

            Assert.Equal("ok", error);
            Assert.Equal(64, record.Length);
            Assert.Equal(56L, BitConverter.ToInt64(record, 0));
            Assert.Equal(3, BitConverter.ToInt32(record, 12));
            Assert.Equal(9, record[16]);
        }
    }
}
