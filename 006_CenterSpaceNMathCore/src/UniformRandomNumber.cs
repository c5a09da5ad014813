namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Returns a unit uniform deviate, a double in [0, 1).
  /// </summary>
  public delegate double UniformRandomNumber();
}
