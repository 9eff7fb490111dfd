/*
 * Empty class with no members, so instances carry no data.
 */
namespace Common.Timing
{
    public class ThemeGraphics
    {
    }
}
