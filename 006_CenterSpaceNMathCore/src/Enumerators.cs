/*
 * Typed enumerator interfaces: each redeclares IEnumerator's Current with new, so callers get a
 * double, float, DoubleComplex or FloatComplex without casting.
 */
using System.Collections;

namespace CenterSpace.NMath.Core;

public interface IDoubleEnumerator : IEnumerator {
    new double Current { get; }
}

public interface IFloatEnumerator : IEnumerator {
    new float Current { get; }
}

public interface IDoubleComplexEnumerator : IEnumerator {
    new DoubleComplex Current { get; }
}

public interface IFloatComplexEnumerator : IEnumerator {
    new FloatComplex Current { get; }
}
