// Stand-in for the external IVSmartClient assembly (the cash-in-transit smart client), which can't
// be had here. It holds only the enum 009 CITEventCache.cs reads. The client's own numbering is not
// known; these values are the ones this repository's CIT events are matched against.
namespace IVSmartClient
{
    public enum EIVSmartClient_CustomizingEventType : int
    {
        IeConnected = 1,
        IeOpen = 2,
        TransactionFinished = 3,
        TransactionAborted = 4
    }
}
