using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// A resizable, column-major matrix of complex numbers.
  /// </summary>
  /// <remarks>
  /// <para>
  /// <c>ComplexMatrix</c> is the type used in NMath to represent a two-dimensional
  /// matrix of <c>Complex</c> values.  As a value class, it defines the equality operator.  
  /// Furthermore <c>ComplexMatrix</c> provides methods for using NMath 
  /// <link CenterSpace.NMath.Core.NMathFunctions, functions>, which are <i>static</i>
  /// function objects, with matrices.  For example, the the exponential function for
  /// complex matrices is available either as a method:
  /// <code>
  /// ComplexMatrix B = A.Apply(NMathFunctions.ComplexExp);
  /// </code>
  /// or in the more traditional form:
  /// <code>
  /// ComplexMatrix B = NMathFunctions.ComplexExp(A);
  /// </code>
  /// </para>
  /// <para>
  /// Of course, functions can be passed as an argument to another function
  /// wherever possible, which combined with generics gives NMath users a powerful
  /// and easily extended library.
  /// </para>
  /// <para>
  /// <c>ComplexMatrix</c> provides methods for using NMath 
  /// <link CenterSpace.NMath.Core, blas routines> (though the blas functions are not public) with matrices.
  /// The blas routines can be used directly
  /// or indirectly, i.e.,
  /// <code>
  /// A.Scale(c);
  /// </code>
  /// or
  /// <code>
  /// DotNetBlas.Scale(A.Rows, A.Cols, c, A.DataBlock, A.RowStride, A.ColStride);
  /// </code>
  /// </para>
  /// <para>
  /// For additional details on NMath, see the set of overview topics.
  /// </para>
  /// </remarks>
  /// <example>
  /// <para>The following code builds a 2x2 matrix:</para>
  /// <code>
  /// ComplexMatrix A = new ComplexMatrix(2, 2, Complex.One);
  /// A.Set(0, 1, new Complex(2, 1));
  /// A.Set(1, 0, new Complex(2, -1));
  /// A.Set(1, 1, new Complex(2));
  /// </code>
  /// <para>
  /// The following code solves a symmetric indefinite system using CenterSpace.NMath.Analysis.FloatComplexSymmLinearSolverFactor
  /// .
  /// </para>
  /// <code>
  /// // solve A·x = b
  /// ComplexMatrix A = new ComplexMatrix(2, 2, Complex.One);
  /// A.Set(0, 1, new Complex(2, 1));
  /// A.Set(1, 0, new Complex(2, -1));
  /// A.Set(1, 1, new Complex(2));
  /// 
  /// ComplexVector b = new ComplexVector(2, Complex.One);
  /// 
  /// FloatComplexSymmLinearSolverFactor fact = new FloatComplexSymmLinearSolverFactor(A);
  /// ComplexVector x = fact.Solve(b);
  /// </code>
  /// </example>
  /// <seealso cref="CenterSpace.NMath.Core.FloatComplex">Complex</seealso>
  /// <seealso cref="CenterSpace.NMath.Core.FloatComplexVector">ComplexVector</seealso>
  /// <seealso cref="CenterSpace.NMath.Core.FloatComplexMatrix">ComplexMatrix</seealso>
  /// <seealso cref="CenterSpace.NMath.Core.FloatComplexBandedMatrix">ComplexBandedMatrix</seealso>
  /// <seealso cref="CenterSpace.NMath.Core.FloatComplexSymmetricMatrix">ComplexSymmetricMatrix</seealso>
  /// <seealso cref="CenterSpace.NMath.Core.FloatComplexSymmetricBandedMatrix">ComplexSymmetricBandedMatrix</seealso>
  /// <seealso cref="CenterSpace.NMath.Core.FloatComplexLowerTriangularMatrix">ComplexLowerTriangularMatrix</seealso>
  /// <seealso cref="CenterSpace.NMath.Core.FloatComplexUpperTriangularMatrix">ComplexUpperTriangularMatrix</seealso>
  [Serializable]
  public partial class FloatComplexMatrix : IEnumerable, ICloneable, ISerializable
  {
    // *** Constructors ***

    private FloatComplexMatrix()
    {
    }

    /// <summary>
    /// Constructs a new complex matrix with given dimensions and all elements
    /// set to the given value.
    /// </summary>
    /// <param name="rows">Number of rows.</param>
    /// <param name="cols">Number of columns.</param>
    /// <param name="initialValue">Value of every element.</param>
    public FloatComplexMatrix(int rows, int cols, FloatComplex initialValue)
      : this(rows, cols)
    {
      // Fills the whole block, which the (rows, cols) constructor sizes to exactly rows*cols.
      for (int i = 0; i < dataBlock_.Length; ++i)
        dataBlock_[i] = initialValue;
    }

    /// <summary>
    /// Fills in block order, which is column-major, e.g. a 2x2 from 0 with step 1 gives columns
    /// [0,1] and [2,3].
    /// </summary>
    public FloatComplexMatrix(int rows, int cols, FloatComplex initialValue, FloatComplex increment)
      : this(rows, cols)
    {
      for (int i = 0; i < dataBlock_.Length; ++i)
      {
        dataBlock_[i] = initialValue;
        initialValue += increment;
      }
    }

    /// <summary>
    /// Constructs a matrix with the specified data.
    /// </summary>
    /// <param name="rows">The number of rows.</param>
    /// <param name="cols">The number of columns.</param>
    /// <param name="data">
    /// A one-dimensional array containing the matrix data in Fortran memory layout.
    /// </param>
    /// <param name="storage">An enum indicating whether the data is in row or column
    /// order.  <c>StorageType.RowMajor</c> or <c>StorageType.ColumnMajor</c>.
    /// </param>
    /// <remarks>
    /// If the length of the input data is greater than the produced matrix,
    /// the data will be truncated.  If the input data is not long enough
    /// then the remainder of the array will be left empty.
    /// </remarks>
    public FloatComplexMatrix(int rows, int cols, FloatComplex[] data, StorageType storage)
      : this(rows, cols)
    {
      // k counts elements in row-major order and is only used for RowMajor input.
      int i, j, k = 0;
      for (i = 0; i < rows_; i++)
      {
        for (j = 0; j < cols_; j++)
        {
          if (storage == StorageType.ColumnMajor)
          {
            // Input shorter than rows*cols leaves the remaining elements at their default; extra
            // input is ignored.
            if (i + j * rows_ < data.Length)
              this[i, j] = data[i + j * rows_];
          }
          else if (k < data.Length)
            this[i, j] = data[k];
          k++;
        }
      }
    }

    /// <summary>
    /// Constructs a matrix with the specified data.
    /// </summary>
    /// <param name="data">
    /// A two-dimensional array containing the matrix data in C ordering.
    /// </param>
    public FloatComplexMatrix(FloatComplex[,] data)
      : this(data.GetUpperBound(0) + 1, data.GetUpperBound(1) + 1)
    {
      // GetUpperBound+1 gives each dimension's length; the [i,j] element goes to column-major
      // position i + j*rows.
      for (var i = 0; i < rows_; i++)
        for (var j = 0; j < cols_; j++)
          dataBlock_[i + j * rows_] = data[i, j];
    }

    /// <summary>
    /// Constructs a new complex matrix with the same dimensions and
    /// elements as the given complex vector.
    /// </summary>
    /// <param name="v">The originating vector.</param>
    public FloatComplexMatrix(FloatComplexVector v)
    {
      // Shares the vector's data block, so writing to the matrix changes the vector; the vector's
      // stride becomes the row stride.
      dataBlock_ = v.DataBlock;
      rows_ = v.Length;
      cols_ = 1;
      rowStride_ = v.Stride;
      colStride_ = v.Length;
    }

    /// <summary>
    /// Constructs a new complex matrix from two matrices containing the
    /// real and imaginary parts.
    /// </summary>
    /// <param name="A">Matrix containing the real parts</param>
    /// <param name="B">Matrix containing the imaginary parts</param>
    /// <remarks>
    /// B must have the same dimension as A.
    /// </remarks>
    /// <exception cref="MismatchedSizeException">
    /// Thrown when the dimensions of A and B do not agree.
    /// </exception>
    /// <exception cref="OutOfMemoryException">
    /// Thrown when there is not enough memory to store the matrix.
    /// </exception>
    public FloatComplexMatrix(FloatMatrix A, FloatMatrix B)
      : this(A.Rows, A.Cols)
    {
      // Checked only after the base constructor has allocated A-sized storage; a mismatch throws
      // and discards it.
      if (!A.CheckSize(B.Rows, B.Cols))
        throw new MismatchedSizeException("Constructing a new FloatComplexMatrix " +
            "from real and imaginary matrices",
            A.Rows, A.Cols, B.Rows, B.Cols);
      for (int i = 0; i < A.Rows; i++)
      {
        for (int j = 0; j < A.Cols; j++)
          this[i, j] = new FloatComplex(A[i, j], B[i, j]);
      }
    }

    /// <summary>
    /// Constructs a new complex matrix with the given dimensions, 
    /// using the given random number generator to
    /// initialize the values.
    /// </summary>
    /// <param name="rows">Number of rows.</param>
    /// <param name="cols">Number of columns.</param>
    /// <param name="random">The random number generator to use.</param>
    /// <remarks>The real and imaginary parts are initialized independently, using
    /// the same generator for both.
    /// </remarks>
    public FloatComplexMatrix(int rows, int cols, RandomNumberGenerator random)
      : this(new FloatMatrix(rows, cols, random), new FloatMatrix(rows, cols, random))
    {
    }

    public FloatComplexMatrix(int rows, int cols, FloatComplexDataBlock data)
    {
      // Wraps the block without copying and treats it as column-major, so the caller's block and
      // this matrix share data.
      if (rows * cols != data.Length)
        throw new MismatchedSizeException("Length of data block must equal the number " +
            "of matrix elements (rows x cols).");

      rows_ = rows;
      cols_ = cols;
      rowStride_ = 1;
      colStride_ = rows;
      dataBlock_ = data;
    }

    /// <summary>
    /// Constructs a new complex matrix with dimensions and elements parsed from the
    /// given string.
    /// </summary>
    /// <param name="s">
    /// String containing the matrix elements.
    /// </param>
    /// <seealso cref="CenterSpace.NMath.Core.FloatComplexMatrix.ToString()">ToString</seealso>
    public FloatComplexMatrix(string s)
    {
      InternalParse(s);
    }

    /// <summary>
    /// Constructs a new complex matrix with dimensions and elements parsed from the
    /// given string. The string elements must match a NumberStyles.
    /// </summary>
    /// <param name="s">
    /// String containing the matrix elements.
    /// </param>
    /// <param name="styles">
    /// NumberStyles value used to parse the string.
    /// </param>
    /// <seealso cref="CenterSpace.NMath.Core.FloatComplexMatrix.ToString()">ToString</seealso>
    public FloatComplexMatrix(string s, NumberStyles styles)
    {
      InternalParse(s, styles);
    }

    /// <summary>
    /// Constructs a new complex matrix with dimensions and elements parsed from the
    /// given TextReader.
    /// </summary>
    /// <param name="reader">
    /// A textreader supplying the matrix data to be parsed.
    /// </param>
    public FloatComplexMatrix(TextReader reader)
    {
      InternalParse(reader);
    }

    /// <summary>
    /// Constructs a new complex matrix with dimensions and elements parsed from the
    /// given TextReader. The data elements must match a NumberStyles.
    /// </summary>
    /// <param name="reader">
    /// A textreader supplying the matrix data to be parsed.
    /// </param>
    /// <param name="styles">
    /// A NumberStyles value to be used when parsing each matrix element.
    /// </param>
    public FloatComplexMatrix(TextReader reader, NumberStyles styles)
    {
      InternalParse(reader, styles);
    }

    /// <summary>
    /// Constructs a complex matrix from a <c>DataTable</c> of real elements and an
    /// equal-sized <c>DataTable</c> of imaginary elements.
    /// </summary>
    /// <param name="reals">
    /// Real values to be used in the matrix.
    /// </param>
    /// <param name="imags">
    /// Imaginary values to be used in the matrix.
    /// </param>
    public FloatComplexMatrix(DataTable reals, DataTable imags)
      : this(new FloatMatrix(reals), new FloatMatrix(imags))
    {
    }

    /// <summary>
    /// Constructs a complex matrix from a <c>DataView</c> of real elements and a
    /// <c>DataView</c> of imaginary elements.
    /// </summary>
    /// <param name="reals">
    /// Real values to be used in the matrix.
    /// </param>
    /// <param name="imags">
    /// Imaginary values to be used in the matrix.
    /// </param>
    /// <remarks>
    /// The real and imag <c>DataViews</c> must have the same sort and filter parameters.
    /// </remarks>
    public FloatComplexMatrix(DataView reals, DataView imags)
      : this(new FloatMatrix(reals), new FloatMatrix(imags))
    {
    }

    /// <summary>
    /// Constructs a complex matrix from a <c>DataRowCollection</c> of real elements 
    /// and a <c>DataRowCollection</c> of imaginary elements.
    /// </summary>
    /// <param name="reals">
    /// Real values to be used in the matrix.
    /// </param>
    /// <param name="imags">
    /// Imaginary values to be used in the matrix.
    /// </param>
    public FloatComplexMatrix(DataRowCollection reals, DataRowCollection imags)
      : this(new FloatMatrix(reals), new FloatMatrix(imags))
    {
    }

    /// <summary>
    /// Constructs a complex matrix from a <c>DataRow[]</c> of real elements 
    /// and a <c>DataRow[]</c> of imaginary elements.
    /// </summary>
    /// <param name="reals">
    /// Real values to be used in the matrix.
    /// </param>
    /// <param name="imags">
    /// Imaginary values to be used in the matrix.
    /// </param>
    public FloatComplexMatrix(DataRow[] reals, DataRow[] imags)
      : this(new FloatMatrix(reals), new FloatMatrix(imags))
    {
    }


    // *** Public properties ***
    /// <summary>
    /// Returns the number of rows.
    /// </summary>
    public int Rows
    {
      get { return rows_; }
    }

    /// <summary>
    /// Returns the number of columns.
    /// </summary>
    public int Cols
    {
      get { return cols_; }
    }

    /// <summary>
    /// Returns the row stride.
    /// </summary>
    /// <remarks>
    /// For column-major matrices the row stride is 1.
    /// </remarks>
    public int RowStride
    {
      get { return rowStride_; }
    }

    /// <summary>
    /// Returns the column stride.
    /// </summary>
    /// <remarks>
    /// For column-major matrices the column stride is equal to
    /// the number of rows.
    /// </remarks>
    public int ColStride
    {
      get { return colStride_; }
    }

    /// <summary>
    /// Returns the data block.
    /// </summary>
    /// <remarks>
    /// The data is stored as a one-dimensional array in Fortran memory layout.
    /// </remarks>
    public FloatComplexDataBlock DataBlock
    {
      get { return dataBlock_; }
    }

    // *** Private data  ***

    private const string DataName = "Data";
    private FloatComplexDataBlock dataBlock_;
    private int rowStride_, colStride_;
    private int rows_ = 0;
    private int cols_ = 0;
  }
}
