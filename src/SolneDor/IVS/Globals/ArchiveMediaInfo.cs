/*
 * Declares two enums that classify point-of-sale events and settlement types, each starting with
 * Unknown as its default zero value.
 */
namespace SolneDor.IVS.Globals
{
    public enum POSEventType
    {
        Unknown,
        Normal,
        Storno,
        LineStorno,
        Withdrawal,
        Nullbon
    }

    public enum SettlementType
    {
        Unknown,
        Login,
        Logout,
        Standard,
        Difference
    } 
}
