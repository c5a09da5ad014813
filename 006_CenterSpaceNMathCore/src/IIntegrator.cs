using System;
using System.Runtime.Serialization;

namespace CenterSpace.NMath.Core;

/// <summary>The interface for all NMath floating point integration algorithms.</summary>
public interface IIntegrator : ICloneable, ISerializable
{
    /// <summary>
    /// Returns the estimated definite integral of function from a to b.
    /// </summary>
    double Integrate(OneVariableFunction function, double a, double b);
}
