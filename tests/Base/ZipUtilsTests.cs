using System;
using System.Text;
using SolneDor.IVS;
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
        public void CodePageTheZipLibraryRefusesLeavesZipUtilsWorking()
        {
            // ZipUtils reads the code page once per process, so this runs in a fresh domain. The
            // domain stays loaded: its configuration starts Windows Forms there (Screen), whose X11
            // driver installs the process's X error handler, and an unloaded domain's handler
            // crashes the process at the next X error.
            AppDomain domain = AppDomain.CreateDomain("zip", null, AppDomain.CurrentDomain.SetupInformation);
            domain.DoCallBack(zipWithRefusedCodePage);
            Assert.Equal("ok", domain.GetData("result"));
        }

        private static void zipWithRefusedCodePage()
        {
            Configuration.Conf.ZipLibDefaultCodePage = 1;
            byte[] data = Encoding.ASCII.GetBytes(new string('b', 3000));
            bool ok = ZipUtils.SetupZiplib() == Error.OK
                && ZipUtils.Compress(data, out byte[] zipped) == 0
                && ZipUtils.Expand(zipped, out byte[] expanded) == 0
                && expanded.Length == data.Length;
            AppDomain.CurrentDomain.SetData("result", ok ? "ok" : "failed");
        }
    }
}
