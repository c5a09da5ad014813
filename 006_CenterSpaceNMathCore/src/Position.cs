/*
 * Position markers; MidPoint and End are negative so Slice can store them where real, non-negative
 * indices go.
 */
namespace CenterSpace.NMath.Core;

public enum Position
{
    Start = 0,
    MidPoint = -2,
    End = -1
}
