namespace CenterSpace.NMath.Core;

public enum StorageType
{
    /// <summary>
    /// ColumnMajor stores each column contiguously; RowMajor stores each row contiguously.
    /// </summary>
    ColumnMajor,
    RowMajor
}
