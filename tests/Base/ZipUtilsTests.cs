using System.Text;
using SolneDor.IVS.Globals;
using Xunit;

namespace SolneDor.Tests.Base
{
    public class ZipUtilsTests
    {
        [Fact]
        public void CompressedDataExpandsBackWithTheDefaultConfiguration()
        {
            byte[] data = Encoding.ASCII.GetBytes(new string('a', 5000) + "end");

            Assert.Equal(0, ZipUtils.Compress(data, out byte[] zipped));
            Assert.Equal(0, ZipUtils.Expand(zipped, out byte[] expanded));

            Assert.Equal(data, expanded);
        }

        [Fact]
        public void DataThatGrowsWhenZippedPassesTheCodePageSearch()
        {
            byte[] data = { 1, 2, 3 };

            Assert.Equal(1, ZipUtils.Compress(data, out byte[] zipped));
            Assert.Equal(0, ZipUtils.Expand(zipped, out byte[] expanded));

            Assert.Equal(data, expanded);
        }
    }
}
