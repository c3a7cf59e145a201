using SolneDor.IVS.Globals;
using Xunit;

namespace SolneDor.Tests.Base
{
    public class GObjectTests
    {
        [Fact]
        public void EveryWireValueKindRoundTrips()
        {
            GObject map = new GObject(GObject.TYPE.MAP, "root", false);
            map.AddChild(new GObject("flag", true));
            map.AddChild(new GObject("int", -123456));
            map.AddChild(new GObject("long", 1L << 40));
            map.AddChild(new GObject("text", "Grüße"));
            map.AddChild(new GObject("bytes", new byte[] { 0, 1, 255 }));
            GObject list = new GObject(GObject.TYPE.LIST, "list", false);
            list.AddChild(new GObject(7));
            list.AddChild(new GObject("x"));
            map.AddChild(list);

            GObject read = GObject.Deserialize(map.Serialize());

            Assert.True(read.GetChild("flag").AsBoolean);
            Assert.Equal(-123456, read.GetChild("int").AsInt4);
            Assert.Equal(1L << 40, read.GetChild("long").AsInt8);
            Assert.Equal("Grüße", read.GetChild("text").AsString);
            Assert.Equal(new byte[] { 0, 1, 255 }, read.GetChild("bytes").AsByteArray);
            Assert.Equal(7, read.GetChild("list").GetChildAt(0).AsInt4);
            Assert.Equal("x", read.GetChild("list").GetChildAt(1).AsString);
        }

        [Fact]
        public void NullGObjectRoundTripsAsNull()
        {
            GObject list = new GObject(GObject.TYPE.LIST, "l", false);
            list.AddChild(new GObject(GObject.TYPE.STRING, "s", true));
            list.AddChild(new GObject(GObject.TYPE.INT8, "n", true));

            GObject read = GObject.Deserialize(list.Serialize());

            Assert.True(read.GetChildAt(0).IsNull);
            Assert.True(read.GetChildAt(1).Status[GObject.STATUS.NULL]);
            Assert.Equal(GObject.TYPE.INT8, read.GetChildAt(1).Type);
        }

        [Fact]
        public void CitEventListsEveryGenericPairAfterAnEmptyOne()
        {
            GObject evt = new GObject(GObject.TYPE.LIST, "event", false);
            evt.AddChild(new GObject(5L));
            evt.AddChild(new GObject("M1"));
            evt.AddChild(new GObject("B7"));
            evt.AddChild(new GObject(GObject.TYPE.STRING, "customData", true));
            evt.AddChild(new GObject(1));
            evt.AddChild(new GObject(0L));
            evt.AddChild(new GObject("generic", System.Text.Encoding.UTF8.GetBytes("<pair name=\"empty\"/><pair name=\"amount\">20</pair><pair name=\"note\">x</pair>")));

            Assert.Equal("empty: , amount: 20, note: x", CITEvent.EventFromGObject(evt).GenericTextData);
        }
    }
}
