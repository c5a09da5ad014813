/*
 * Supplies value semantics, element-wise mapping, copying, serialization and enumeration for the
 * complex matrix. Element access goes through the [row, col] indexer or through the row and column
 * strides, so transposed or sliced views are handled in logical order rather than storage order.
 * Apply builds a new compact matrix and leaves this one unchanged, while Transform overwrites this
 * matrix in place and returns it. Clone and DeepenThisCopy produce compact column-major storage,
 * while ShallowCopy shares the data block.
 */
using System;
using System.Runtime.Serialization;

namespace CenterSpace.NMath.Core
{
  public partial class FloatComplexMatrix : System.Collections.IEnumerable, ICloneable, ISerializable
  {
    // *** Comparison Methods ***
    public override int GetHashCode()
    {
      // XOR of all element hashes, starting from 1. Matrices that are Equal therefore hash alike,
      // but element order does not affect the result. A matrix with no elements hashes to 1.
      int hash = 1;
      for (int i = 0; i < rows_; i++)
        for (int j = 0; j < cols_; j++)
          hash = hash ^ this[i, j].GetHashCode();
      return hash;
    }

    public override string ToString()
    {
      return ToString(null);
    }

    public string ToString(string formatString)
    {
      System.Text.StringBuilder sb = new System.Text.StringBuilder();
      // Produces text like "2x2 [ a b  c d ]", with one space after each element and an extra
      // space after each row but the last. This is the same layout Write emits, and its "rows x
      // cols" header is what ParseRowAndCol reads.
      sb.Append(rows_ + "x" + cols_ + " [ ");

      for (int i = 0; i < rows_; i++)
      {
        for (int j = 0; j < cols_; j++)
        {
          sb.Append(dataBlock_[i * rowStride_ + j * colStride_].ToString(formatString));
          sb.Append(' ');
          if (j == cols_ - 1 && i < rows_ - 1)
            sb.Append(' ');
        }
      }
      sb.Append(']');
      return sb.ToString();
    }

    public override bool Equals(object o)
    {
      // Requires the exact same runtime type, so a matrix compared with an instance of a derived
      // type is unequal even when the values match.
      if (o == null || o.GetType() != GetType())
        return false;

      FloatComplexMatrix otherMatrix = (FloatComplexMatrix)o;

      if (otherMatrix.rows_ != rows_ || otherMatrix.cols_ != cols_)
        return false;

      for (int i = 0; i < rows_; i++)
      {
        for (int j = 0; j < cols_; j++)
        {
          // Compares with the FloatComplex != operator. NaNEquals below differs only in using each
          // element's NaNEquals instead.
          if (this[i, j] != otherMatrix[i, j])
            return false;
        }
      }
      return true;
    }

    public bool NaNEquals(object o)
    {
      if (o == null || o.GetType() != GetType())
        return false;

      FloatComplexMatrix otherMatrix = (FloatComplexMatrix)o;

      if (otherMatrix.rows_ != rows_ || otherMatrix.cols_ != cols_)
        return false;

      for (int i = 0; i < rows_; i++)
      {
        for (int j = 0; j < cols_; j++)
        {
          if (!this[i, j].NaNEquals(otherMatrix[i, j]))
            return false;
        }
      }
      return true;
    }

    // *** Apply and Transform ***
    public FloatComplexMatrix Apply(NMathFunctions.FloatComplexUnaryFunction function)
    {
      // Results go into a freshly allocated compact matrix, and this matrix is only read.
      FloatComplexMatrix temp = new FloatComplexMatrix(rows_, cols_);
      for (int i = 0; i < rows_; i++)
      {
        for (int j = 0; j < cols_; j++)
        {
          temp[i, j] = function(this[i, j]);
        }
      }
      return temp;
    }

    public FloatMatrix Apply(NMathFunctions.FloatComplexUnaryFunction2 function)
    {
      // The function maps each complex element to a real value, so the result is a FloatMatrix of
      // the same shape.
      FloatMatrix temp = new FloatMatrix(rows_, cols_);
      for (int i = 0; i < rows_; i++)
      {
        for (int j = 0; j < cols_; j++)
        {
          temp[i, j] = function(this[i, j]);
        }
      }
      return temp;
    }

    public FloatComplexMatrix Apply(NMathFunctions.FloatComplexBinaryFunction function, FloatComplex x)
    {
      FloatComplexMatrix temp = new FloatComplexMatrix(rows_, cols_);
      for (int i = 0; i < rows_; i++)
      {
        for (int j = 0; j < cols_; j++)
        {
          temp[i, j] = function(this[i, j], x);
        }
      }
      return temp;
    }

    public FloatComplexMatrix Apply(NMathFunctions.FloatComplexIntFunction function, int x)
    {
      FloatComplexMatrix temp = new FloatComplexMatrix(rows_, cols_);
      for (int i = 0; i < rows_; i++)
      {
        for (int j = 0; j < cols_; j++)
        {
          temp[i, j] = function(this[i, j], x);
        }
      }
      return temp;
    }

    public FloatComplexMatrix Apply(NMathFunctions.FloatComplexBinaryFunction function, FloatComplexMatrix B)
    {
      // Sizes are checked before allocating, so a mismatch throws without creating a result.
      if (!CheckSize(B.rows_, B.cols_))
        throw new MismatchedSizeException("Applying binary function",
            rows_, cols_, B.rows_, B.cols_);

      FloatComplexMatrix temp = new FloatComplexMatrix(rows_, cols_);
      for (int i = 0; i < rows_; i++)
      {
        for (int j = 0; j < cols_; j++)
        {
          temp[i, j] = function(this[i, j], B[i, j]);
        }
      }
      return temp;
    }

    public FloatComplexVector ApplyColumns(NMathFunctions.FloatComplexVectorFunction function)
    {
      // Each Col(j) is a view over this matrix's data block, not a copy.
      FloatComplexVector temp = new FloatComplexVector(cols_);
      for (int j = 0; j < cols_; j++)
        temp[j] = function(Col(j));
      return temp;
    }

    public FloatComplexMatrix Transform(NMathFunctions.FloatComplexFunction function)
    {
      // The generator is called once per element, row by row, so its results fill row 0 left to
      // right, then row 1, and so on.
      for (int i = 0; i < rows_; i++)
        for (int j = 0; j < cols_; j++)
          this[i, j] = function();
      return this;
    }

    public FloatComplexMatrix Transform(NMathFunctions.FloatComplexUnaryFunction function)
    {
      for (int i = 0; i < rows_; i++)
      {
        for (int j = 0; j < cols_; j++)
        {
          FloatComplex value = this[i, j];
          this[i, j] = function(value);
        }
      }
      return this;
    }

    public FloatComplexMatrix Transform(NMathFunctions.FloatComplexBinaryFunction function, FloatComplex x)
    {
      for (int i = 0; i < rows_; i++)
      {
        for (int j = 0; j < cols_; j++)
        {
          FloatComplex value = this[i, j];
          this[i, j] = function(value, x);
        }
      }
      return this;
    }

    public FloatComplexMatrix Transform(NMathFunctions.FloatComplexIntFunction function, int x)
    {
      for (int i = 0; i < rows_; i++)
      {
        for (int j = 0; j < cols_; j++)
        {
          FloatComplex value = this[i, j];
          this[i, j] = function(value, x);
        }
      }
      return this;
    }

    public FloatComplexMatrix Transform(NMathFunctions.FloatComplexBinaryFunction function,
        FloatComplexMatrix B)
    {
      // B is read inside the write loop. If B views the same data block as this matrix, such as a
      // transpose, elements written earlier in the loop are read back.
      if (!CheckSize(B.rows_, B.cols_))
        throw new MismatchedSizeException("Apply binary function",
            rows_, cols_, B.rows_, B.cols_);

      for (int i = 0; i < rows_; i++)
      {
        for (int j = 0; j < cols_; j++)
        {
          FloatComplex value = this[i, j];
          this[i, j] = function(value, B[i, j]);
        }
      }
      return this;
    }

    // *** Additional Methods ***
    public object Clone()
    {
      // The new matrix has its own compact column-major block. The strided copy reads this matrix
      // in logical order, so a transposed view clones as its transpose.
      FloatComplexMatrix result = new FloatComplexMatrix(rows_, cols_);

      // Copy the data
      Kernel.DotNetBlas.Copy(rows_, cols_, dataBlock_, rowStride_, colStride_,
          result.dataBlock_, result.rowStride_, result.colStride_);
      return result;
    }

    public FloatComplexMatrix DeepenThisCopy()
    {
      FloatComplexDataBlock newDataBlock = new FloatComplexDataBlock(rows_ * cols_);
      // The copy must read with the old strides before they are reset to column-major below.
      // Afterwards this matrix no longer shares storage with views or shallow copies made earlier.
      Kernel.DotNetBlas.Copy(rows_, cols_, dataBlock_, rowStride_, colStride_,
          newDataBlock, 1, rows_);
      dataBlock_ = newDataBlock;
      rowStride_ = 1;
      colStride_ = rows_;
      return this;
    }

    public FloatComplexMatrix ShallowCopy()
    {
      // The private constructor sets no size or strides, so all four fields and the block must be
      // assigned here.
      FloatComplexMatrix result = new FloatComplexMatrix();
      result.rows_ = rows_;
      result.cols_ = cols_;
      result.rowStride_ = rowStride_;
      result.colStride_ = colStride_;

      // This is very efficient, but makes the dataBlock_ and its shallow copy
      // dependent. i.e. modifying dataBlock_ also modifies the shallow copy and 
      // vice versa

      result.dataBlock_ = dataBlock_;
      return result;
    }

    // *** Serialization ***
    public void GetObjectData(SerializationInfo si, StreamingContext ctx)
    {
      // Stores the logical elements as a rows x cols array under the DataName key, independent of
      // the strides and of any sharing of the block.
      FloatComplex[,] data = new FloatComplex[rows_, cols_];
      for (int i = 0; i < rows_; i++)
        for (int j = 0; j < cols_; j++)
          data[i, j] = this[i, j];
      si.AddValue(DataName, data, data.GetType());
    }

    // *** Enumeration ***
    public System.Collections.IEnumerator GetEnumerator()
    {
      return GetFloatComplexEnumerator();
    }

    public IFloatComplexEnumerator GetFloatComplexEnumerator()
    {
      return new FloatComplexMatrixEnumerator(this);
    }

    // Inner enumerator class
    private struct FloatComplexMatrixEnumerator :
        IFloatComplexEnumerator, System.Collections.IEnumerator
    {
      public FloatComplexMatrixEnumerator(FloatComplexMatrix m)
      {
        // Starting at column -1 puts the position before the first element. The first MoveNext
        // then lands on (0, 0), and Current throws until it is called.
        currentRow_ = 0;
        currentCol_ = -1;
        matrix_ = m;
      }

      object System.Collections.IEnumerator.Current
      {
        get { return Current; }
      }

      public FloatComplex Current
      {
        get
        {
          if (currentCol_ < 0)
            throw new InvalidOperationException(INVALID_INDEX);

          // Reads through the matrix indexer, so changes made to the matrix during enumeration are
          // visible.
          return matrix_[currentRow_, currentCol_];
        }
      }

      /// <summary>
      /// Advances along a row, then wraps to column 0 of the next row. For a 2x2 matrix it visits
      /// (0,0), (0,1), (1,0) and (1,1), then returns false.
      /// </summary>
      public bool MoveNext()
      {
        if (currentRow_ >= matrix_.Rows)
          return false;

        if (currentCol_ >= (matrix_.Cols - 1))
        {
          if (++currentRow_ >= matrix_.Rows)
            return false;
          currentCol_ = 0;
        }
        else
          ++currentCol_;
        return true;
      }

      public void Reset()
      {
        // Restores the before-first position that the constructor sets.
        currentRow_ = 0;
        currentCol_ = -1;
      }

      private FloatComplexMatrix matrix_;
      private int currentRow_;
      private int currentCol_;
      private const string INVALID_INDEX =
          "Use MoveNext before calling Current";

    }
  } // end class FloatComplexMatrix
}
