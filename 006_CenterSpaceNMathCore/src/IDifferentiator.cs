using System;
using System.Runtime.Serialization;

namespace CenterSpace.NMath.Core;

/// <summary>
/// This is the interface for floating point differentiation algorithms.
/// </summary>
public interface IDifferentiator : ICloneable, ISerializable
{
    /// <summary>
    /// Returns the estimated derivative of function at point x.
    /// </summary>
    double Differentiate(OneVariableFunction function, double x);
}
