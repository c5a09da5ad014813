/*
 * Two-valued norm selector: InfinityNorm has value 0, OneNorm value 1.
 */
namespace CenterSpace.NMath.Core;

public enum NormType
{
    InfinityNorm,
    OneNorm
}
