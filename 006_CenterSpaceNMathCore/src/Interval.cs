using System;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// An interval of the real line from Min to Max, with each end open or closed.
  /// </summary>
  [Serializable]
  public class Interval
  {
    /// <summary>Which ends of the interval belong to it.</summary>
    public enum Type { Closed, Open, ClosedOpen, OpenClosed }

    public Interval( double min, double max, Type type )
    {
      Min = min;
      Max = max;
      IntervalType = type;
    }

    public double Min { get; }

    public double Max { get; }

    public Type IntervalType { get; }
  }
}
