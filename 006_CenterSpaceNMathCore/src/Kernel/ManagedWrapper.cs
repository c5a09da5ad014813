namespace CenterSpace.NMath.Kernel
{
  /// <summary>
  /// Start-up hook for the kernel. The kernel here is managed code only, so there is nothing to
  /// load and the initializer does nothing.
  /// </summary>
  internal static class ManagedWrapper
  {
    internal static void minitialize()
    {
    }
  }
}
