// Stand-in for Vectrosity.Joins (the Vectrosity package is not on this machine).
namespace Vectrosity
{
    public enum Joins
    {
        None,
        Fill,
        Weld
    }
}
