// A stand-in for Microsoft.Expression.Drawing's UnitType, written from its callers in this project.
namespace Microsoft.Expression.Media
{
    /// <summary>
    /// How a length is read: in pixels, or as a fraction of the shape's radius.
    /// </summary>
    public enum UnitType
    {
        Pixel,
        Percent
    }
}
