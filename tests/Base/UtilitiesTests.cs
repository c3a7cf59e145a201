using System;
using System.Text;
using SolneDor.IVS.Globals;
using Xunit;

namespace SolneDor.Tests.Base
{
    public class UtilitiesTests
    {
        // 24 bytes: the DES helpers pad nothing, so their input is whole 8 byte blocks.
        private static readonly byte[] Plain = Encoding.UTF8.GetBytes("video surveillance 24 b.");

        [Fact]
        public void AesTripleDesAndDesRoundTrip()
        {
            byte[] key16 = new byte[16], key24 = new byte[24], key8 = new byte[8];
            new Random(1).NextBytes(key16);
            new Random(2).NextBytes(key24);
            new Random(3).NextBytes(key8);

            Assert.Equal(0, Utilities.EncryptAES128(key16, Plain, out byte[] aes));
            Assert.Equal(0, Utilities.DecryptAES128(key16, aes, out byte[] aesPlain));
            Assert.Equal(0, Utilities.EncryptTripleDES(key24, Plain, out byte[] des3));
            Assert.Equal(0, Utilities.DecryptTripleDES(key24, des3, out byte[] des3Plain));
            Assert.Equal(0, Utilities.EncryptDES(key8, Plain, out byte[] des));
            Assert.Equal(0, Utilities.DecryptDES(key8, des, out byte[] desPlain));

            Assert.NotEqual(Plain, aes);
            Assert.Equal(Plain, aesPlain);
            Assert.Equal(Plain, des3Plain);
            Assert.Equal(Plain, desPlain);
        }

        [Fact]
        public void DecryptingWithAnotherKeyFails()
        {
            byte[] key = new byte[16], other = new byte[16];
            other[0] = 1;
            Utilities.EncryptAES128(key, Plain, out byte[] cipher);

            Assert.Equal(-1, Utilities.DecryptAES128(other, cipher, out byte[] plain));
        }

        [Fact]
        public void CallDelegateHandsItsArgumentsToEveryListener()
        {
            string seen = "";
            System.Action<string, int> listeners = (s, i) => seen += s + i;
            listeners += (s, i) => seen += "|" + i;

            Utilities.CallDelegate("test", listeners, "cam", 4);
            object result = Utilities.CallDelegateWithResult("test", new System.Func<int, int>(i => i * 2), 21);

            Assert.Equal("cam4|4", seen);
            Assert.Equal(42, result);
        }

        [Fact]
        public void NeutralCultureOfTheInvariantCultureIsFound()
        {
            var lookup = System.Threading.Tasks.Task.Run(() => LocalizationUtils.GetNeutralCulture(System.Globalization.CultureInfo.InvariantCulture));

            Assert.True(lookup.Wait(5000));
            Assert.Equal(System.Globalization.CultureInfo.InvariantCulture.LCID, lookup.Result.LCID);
        }
    }
}
