/*
 * Two tree types numbered from one, so the default value 0 names neither.
 */
namespace SolneDor.IVS
{
    public enum TreeType
    {
        User = 1,
        Admin = 2
    };
}
