// Stand-in for Vectrosity.LineType (the Vectrosity package is not on this machine).
namespace Vectrosity
{
    public enum LineType
    {
        Continuous,
        Discrete
    }
}
