/*
 * Hands out uninitialised archive image handlers; callers must call Init before requesting images.
 */
namespace SolneDor.IVS.Decoder4Service
{
    public static class ISingleImageHandlerFactory
    {
        public static ISingleImageArchiveHandler CreateISingleImageArchiveHandler()
        {
            return new SingleImageArchiveHandler();
        }
    }
}
