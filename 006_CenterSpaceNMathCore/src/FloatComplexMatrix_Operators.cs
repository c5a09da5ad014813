namespace CenterSpace.NMath.Core
{
  public partial class FloatComplexMatrix
  {
    /// <summary>
    /// The matrix arithmetic negative function object. 
    /// </summary>
    /// <remarks>
    /// Negates each element in the matrix. 
    /// The returned matrix is allocated internally.
    /// </remarks>
    public static FloatComplexMatrix Negate(FloatComplexMatrix A)
    {
      return -A;
    }

    // Matrix - Matrix addition
    /// <summary>
    /// The matrix arithmetic addition function object. 
    /// </summary>
    /// <remarks>
    /// Adds Matrix <c>B</c> to Matrix <c>A</c> yielding result Matrix <c>C</c>.
    /// The dimensions of <c>A</c> and <c>B</c> must be the same.  Matrix <c>C</c>, which will
    /// contain the sum, must have the same dimensions as the input matrices.
    /// </remarks>
    public static void Add(FloatComplexMatrix A, FloatComplexMatrix B, FloatComplexMatrix C)
    {
      if (!A.CheckSize(B.rows_, B.cols_))
        throw new MismatchedSizeException("Adding matrices",
            A.rows_, A.cols_, B.rows_, B.cols_);

      if (!A.CheckSize(C.rows_, C.cols_))
        throw new MismatchedSizeException("Adding matrices",
            A.rows_, A.cols_, C.rows_, C.cols_);

      Kernel.DotNetBlas.Add(A.rows_, A.cols_, A.dataBlock_, A.rowStride_, A.colStride_,
          B.dataBlock_, B.rowStride_, B.colStride_,
          C.dataBlock_, C.rowStride_, C.colStride_);
    }

    /// <summary>
    /// The matrix arithmetic addition function object. 
    /// </summary>
    /// <remarks>
    /// Adds Matrix <c>B</c> to Matrix <c>A</c>
    /// and places the sum in the returned Matrix <c>C</c>.  
    /// The dimensions of <c>A</c> and <c>B</c> must be the same.  
    /// </remarks>
    public static FloatComplexMatrix Add(FloatComplexMatrix A, FloatComplexMatrix B)
    {
      return A + B;
    }

    // Matrix - FloatComplex addition
    /// <summary>
    /// The matrix number addition function object. 
    /// </summary>
    /// <remarks>
    /// Adds Complex <c>s</c> to each element of Matrix <c>A</c>. 
    /// The returned matrix is allocated internally.
    /// </remarks>
    public static FloatComplexMatrix Add(FloatComplexMatrix A, FloatComplex s)
    {
      return A + s;
    }

    /// <summary>
    /// The matrix number addition function object. 
    /// </summary>
    /// <remarks>
    /// Adds Complex <c>s</c> to each element of Matrix <c>A</c>. 
    /// Places result in Matrix B, which must have the same dimensions
    /// as A.
    /// </remarks>
    public static void Add(FloatComplexMatrix A, FloatComplex s, FloatComplexMatrix B)
    {
      if (!A.CheckSize(B.rows_, B.cols_))
        throw new MismatchedSizeException("Adding matrices",
            A.rows_, A.cols_, B.rows_, B.cols_);

      B.Set(Range.All, Range.All, s);

      Kernel.DotNetBlas.Add(A.rows_, A.cols_, A.dataBlock_, A.rowStride_, A.colStride_,
          B.dataBlock_, B.rowStride_, B.colStride_);
    }

    /// <summary>
    /// The number matrix addition function object. 
    /// </summary>
    /// <remarks>
    /// Adds Complex <c>s</c> to each element of Matrix <c>A</c>. 
    /// The returned matrix is allocated internally.
    /// </remarks>
    public static FloatComplexMatrix Add(FloatComplex s, FloatComplexMatrix A)
    {
      return A + s;
    }

    /// <summary>
    /// The matrix number addition function object. 
    /// </summary>
    /// <remarks>
    /// Adds Complex <c>s</c> to each element of Matrix <c>A</c>. 
    /// Places result in Matrix B, which must have the same dimensions
    /// as A.
    /// </remarks>
    public static void Add(FloatComplex s, FloatComplexMatrix A, FloatComplexMatrix B)
    {
      Add(A, s, B);
    }

    // Matrix - Matrix subtraction
    /// <summary>
    /// The matrix arithmetic subtraction function object. 
    /// </summary>
    /// <remarks>
    /// Subtracts Matrix <c>B</c> from Matrix <c>A</c>. 
    /// The dimensions of <c>A</c> and <c>B</c> must be the same.  
    /// The returned Matrix is allocated internally.
    /// </remarks>
    public static FloatComplexMatrix Subtract(FloatComplexMatrix A, FloatComplexMatrix B)
    {
      return A - B;
    }

    /// <summary>
    /// The matrix arithmetic subtraction function object.
    /// </summary>
    /// <remarks>
    /// Subtracts Matrix <c>B</c> from Matrix <c>A</c>.
    /// The dimensions of <c>A</c> and <c>B</c> must be the same.  
    /// Matrix <c>C</c> must also have the same dimensions as the input matrices.
    /// </remarks>
    public static void Subtract(FloatComplexMatrix A, FloatComplexMatrix B, FloatComplexMatrix C)
    {
      if (!A.CheckSize(B.rows_, B.cols_))
        throw new MismatchedSizeException("Adding matrices",
            A.rows_, A.cols_, B.rows_, B.cols_);

      if (!A.CheckSize(C.rows_, C.cols_))
        throw new MismatchedSizeException("Adding matrices",
            A.rows_, A.cols_, C.rows_, C.cols_);

      Kernel.DotNetBlas.Subtract(A.rows_, A.cols_, A.dataBlock_, A.rowStride_, A.colStride_,
          B.dataBlock_, B.rowStride_, B.colStride_,
          C.dataBlock_, C.rowStride_, C.colStride_);
    }

    // Matrix - number subtraction

    /// <summary>
    /// The matrix number subtraction function object. 
    /// </summary>
    /// <remarks>
    /// Subtracts Complex <c>s</c> from each 
    /// element in Matrix <c>A</c> and places the result in the
    /// returned Matrix.  The returned matrix is allocated internally.
    /// </remarks>
    public static FloatComplexMatrix Subtract(FloatComplexMatrix A, FloatComplex s)
    {
      return A - s;
    }

    /// <summary>
    ///  The matrix number subtraction function object. 
    /// </summary>
    /// <remarks>
    /// Subtracts Complex <c>s</c> from each 
    /// element in Matrix <c>A</c> and places the result in
    /// Matrix <c>B</c>, which must have the same dimensions as
    /// <c>A</c>.
    /// </remarks>
    public static void Subtract(FloatComplexMatrix A, FloatComplex s, FloatComplexMatrix B)
    {
      if (!A.CheckSize(B.rows_, B.cols_))
        throw new MismatchedSizeException("Subtracting matrices",
            A.rows_, A.cols_, B.rows_, B.cols_);

      B.Set(Range.All, Range.All, -s);

      Kernel.DotNetBlas.Add(A.rows_, A.cols_, A.dataBlock_, A.rowStride_, A.colStride_,
          B.dataBlock_, B.rowStride_, B.colStride_);
    }

    // number - Matrix subtraction

    /// <summary>
    /// The number matrix subtraction function object. 
    /// </summary>
    /// <remarks>
    /// Subtracts each element of Matrix <c>A</c> from 
    /// Complex <c>s</c>.  The returned matrix is allocated internally.
    /// </remarks>
    public static FloatComplexMatrix Subtract(FloatComplex s, FloatComplexMatrix A)
    {
      return s - A;
    }

    /// <summary>
    /// The number matrix subtraction function object. 
    /// </summary>
    /// <remarks>
    /// Subtracts each element of Matrix <c>A</c>
    /// from Complex <c>s</c>, placing the result in Matrix <c>B</c>.  
    /// <c>A</c> and <c>B</c> must have the same dimensions.
    /// </remarks>
    public static void Subtract(FloatComplex s, FloatComplexMatrix A, FloatComplexMatrix B)
    {
      if (!A.CheckSize(B.rows_, B.cols_))
        throw new MismatchedSizeException("Subtracting matrices",
            A.rows_, A.cols_, B.rows_, B.cols_);

      B.Set(Range.All, Range.All, s);

      Kernel.DotNetBlas.Subtract(B.rows_, B.cols_, B.dataBlock_, B.rowStride_, B.colStride_,
          A.dataBlock_, A.rowStride_, A.colStride_);
    }

    // Matrix - Matrix multiplication

    /// <summary>
    /// The matrix multiplication function object. 
    /// </summary>
    /// <remarks>
    /// Multiplies Matrix <c>A</c> by Matrix <c>B</c> and places the product in
    /// the  returned Matrix.  The dimensions of <c>A</c> and  <c>B</c> must be the same.
    /// If this precondition is not met then a <c>MismatchedSizeException</c> is 
    /// thrown.
    /// </remarks>
    public static FloatComplexMatrix Multiply(FloatComplexMatrix A, FloatComplexMatrix B)
    {
      return A * B;
    }

    /// <summary>
    /// The matrix multiplication function object. Multiplies Matrix <c>A</c> by Matrix <c>B</c>
    /// and places the product in Matrix <c>C</c>.  The dimensions of <c>A</c>, <c>B</c> and <c>C</c> 
    /// must all be the same.
    /// If this precondition is not met then a <c>MismatchedSizeException</c> is 
    /// thrown.
    /// </summary>
    public static void Multiply(FloatComplexMatrix A, FloatComplexMatrix B,
        FloatComplexMatrix C)
    {
      if (!A.CheckSize(B.rows_, B.cols_))
        throw new MismatchedSizeException("Mulitplying matrices",
            A.rows_, A.cols_, B.rows_, B.cols_);

      if (!A.CheckSize(C.rows_, C.cols_))
        throw new MismatchedSizeException("Multiplying matrices",
            A.rows_, A.cols_, C.rows_, C.cols_);

      Kernel.DotNetBlas.Multiply(A.rows_, A.cols_,
          A.dataBlock_, A.rowStride_, A.colStride_,
          B.dataBlock_, B.rowStride_, B.colStride_,
          C.dataBlock_, C.rowStride_, C.colStride_);
    }

    // Number - Matrix multiplication
    /// <summary>
    /// The number matrix multiplication function object. 
    /// </summary>
    /// <remarks>
    /// Multiplies each element in Matrix <c>A</c> by Complex <c>s</c>. 
    /// The returned matrix is allocated internally.
    /// </remarks>
    public static FloatComplexMatrix Multiply(FloatComplexMatrix A, FloatComplex s)
    {
      return s * A;
    }

    /// <summary>
    /// The number matrix multiplication function object.
    /// </summary>
    /// <remarks>
    /// Multiplies each element in Matrix <c>A</c>
    /// by Complex <c>s</c>, placing the result in Matrix <c>B</c>.
    /// <c>A</c> and <c>B</c> must have the same dimensions.
    /// </remarks>
    public static void Multiply(FloatComplexMatrix A, FloatComplex s, FloatComplexMatrix B)
    {
      Multiply(s, A, B);
    }

    // matrix * number

    /// <summary>
    /// The number matrix multiplication function object. 
    /// </summary>
    /// <remarks>
    /// Multiplies each element in Matrix <c>A</c>
    /// by Complex <c>s</c>. 
    /// The returned matrix is allocated internally.
    /// </remarks>
    public static FloatComplexMatrix Multiply(FloatComplex s, FloatComplexMatrix A)
    {
      return s * A;
    }

    /// <summary>
    /// The matrix number multiplication function object. 
    /// </summary>
    /// <remarks>
    /// Multiplies each element in Matrix <c>A</c>
    /// by Complex <c>s</c>, placing the result in Matrix <c>B</c>.
    /// <c>A</c> and <c>B</c> must have the same dimensions.
    /// </remarks>
    public static void Multiply(FloatComplex s, FloatComplexMatrix A, FloatComplexMatrix B)
    {
      if (!A.CheckSize(B.rows_, B.cols_))
        throw new MismatchedSizeException("Multiplying matrices",
            A.rows_, A.cols_, B.rows_, B.cols_);

      Kernel.DotNetBlas.Scale(A.rows_, A.cols_, s,
          A.dataBlock_, A.rowStride_, A.colStride_,
          B.dataBlock_, B.rowStride_, B.colStride_);
    }



    // Matrix - Matrix division

    /// <summary>
    /// The matrix division function object.
    /// Divides Matrix <c>A</c> by Matrix <c>B</c> elementwise, i.e., returns a matrix
    /// whose <c>i</c>, <c>j</c>th element is the quotient  <c>A[i,j]/B[i, j]</c>.  
    /// The dimensions of <c>A</c> and <c>B</c> must be the same.  
    /// The returned Matrix is allocated internally.
    /// </summary>
    public static FloatComplexMatrix Divide(FloatComplexMatrix A, FloatComplexMatrix B)
    {
      return A / B;
    }

    /// <summary>
    /// The matrix division function object.
    /// Divides Matrix <c>A</c> by Matrix <c>B</c> elementwise, i.e., <c>C</c> is a matrix
    /// whose <c>i</c>, <c>j</c>th element is the quotient  <c>A[i,j]/B[i, j]</c>.  
    /// The dimensions of <c>A</c>, <c>B</c> and <c>C</c> must be the same.  
    ///</summary>
    public static void Divide(FloatComplexMatrix A, FloatComplexMatrix B,
        FloatComplexMatrix C)
    {
      if (!A.CheckSize(B.rows_, B.cols_))
        throw new MismatchedSizeException("Dividing matrices",
            A.rows_, A.cols_, B.rows_, B.cols_);

      if (!A.CheckSize(C.rows_, C.cols_))
        throw new MismatchedSizeException("Dividing matrices",
            A.rows_, A.cols_, C.rows_, C.cols_);

      Kernel.DotNetBlas.Divide(A.rows_, A.cols_,
          A.dataBlock_, A.rowStride_, A.colStride_,
          B.dataBlock_, B.rowStride_, B.colStride_,
          C.dataBlock_, C.rowStride_, C.colStride_);
    }

    // Matrix number division

    /// <summary>
    /// The matrix division function object. 
    /// Divides each
    /// element of Matrix <c>A</c> by Complex <c>s</c>.  
    /// The returned matrix is allocated internally.
    /// </summary>
    public static FloatComplexMatrix Divide(FloatComplexMatrix A, FloatComplex s)
    {
      return A / s;
    }

    /// <summary>
    /// The matrix division function object. 
    /// Divides each
    /// element of Matrix <c>A</c> by Complex <c>s</c>, placing the result in Matrix <c>B</c>.
    /// </summary>
    public static void Divide(FloatComplexMatrix A, FloatComplex s, FloatComplexMatrix B)
    {
      FloatComplex tmp = 1.0f / s;
      Multiply(A, tmp, B);
    }

    // number / matrix

    /// <summary>
    /// The number matrix division function object. 
    /// Divides <c>s</c> by each element of Matrix <c>A</c> and puts the result in the
    /// returned matrix.
    /// </summary>
    public static FloatComplexMatrix Divide(FloatComplex s, FloatComplexMatrix A)
    {
      return s / A;
    }

    /// <summary>
    /// The number matrix division function object. 
    /// Divides <c>s</c> by each element of Matrix <c>A</c> and puts the result in Matrix <c>B</c>.
    /// <c>A</c> and <c>B</c> must have the same dimensions.
    /// </summary>
    public static void Divide(FloatComplex s, FloatComplexMatrix A, FloatComplexMatrix B)
    {
      if (!A.CheckSize(B.rows_, B.cols_))
        throw new MismatchedSizeException("Dividing matrices",
            A.rows_, A.cols_, B.rows_, B.cols_);

      B.Set(Range.All, Range.All, s);

      Kernel.DotNetBlas.Divide(A.rows_, A.cols_, B.dataBlock_, B.rowStride_, B.colStride_,
          A.dataBlock_, A.rowStride_, A.colStride_);
    }

    /// <summary>
    /// Returns the identity matrix of the given order.
    /// </summary>
    /// <param name="order">Order of the matrix.</param>
    /// <returns>The identity matrix.</returns>
    /// <remarks>
    /// A square complex matrix of order n is an identity matrix if
    /// <c>I * A = A * I = A</c> for any matrix of order <c>n</c>.
    /// </remarks>
    public static FloatComplexMatrix Identity(int order)
    {
      FloatComplexMatrix temp = new FloatComplexMatrix(order, order);
      temp.Diagonal().Set(CenterSpace.NMath.Core.Slice.All, new FloatComplex(1.0));
      return temp;
    }

    // Implicit conversions

    public static implicit operator FloatComplexMatrix(FloatMatrix A)
    {
      FloatComplexMatrix result = new FloatComplexMatrix(A.Rows, A.Cols);
      for (int i = 0; i < result.Rows; i++)
        for (int j = 0; j < result.Cols; j++)
          result[i, j] = new FloatComplex(A[i, j]);
      return result;
    }

    // *** Comparison operator ***

    /// <summary>
    /// The matrix equality function object. 
    /// </summary>
    /// <remarks>
    /// Returns <c>true</c> if all of the elements 
    /// of Matrix <c>A</c> are the same as the corresponding elements of 
    /// Matrix <c>B</c>.
    /// Comparisons are performed elementwise.  Returns <c>false</c> if the dimensions 
    /// are not the same.
    /// </remarks>
    public static bool operator ==(FloatComplexMatrix A, FloatComplexMatrix B)
    {
      if ((object)A == null)
        return (object)B == null;
      else
        return A.Equals(B);
    }

    /// <summary>
    /// The matrix inequality function object. 
    /// </summary>
    /// <remarks>
    /// Returns <c>true</c> if any of the elements 
    /// of Matrix <c>A</c> are not the same as the corresponding element of 
    /// Matrix <c>B</c>.  Comparisons are performed elementwise. Returns <c>true</c> if the dimensions 
    /// are not the same.
    /// </remarks>
    public static bool operator !=(FloatComplexMatrix A, FloatComplexMatrix B)
    {
      return !(A == B);
    }

    // *** Operators ***

    // Matrix + Matrix
    /// <summary>
    /// The matrix unary plus function object.
    /// Returns the given matrix.
    /// </summary>
    public static FloatComplexMatrix operator +(FloatComplexMatrix A)
    {
      return A;
    }

    /// <summary>
    /// The matrix unary minus function object.
    /// Negates each element of Matrix <c>A</c> and puts the result in the returned Matrix.
    /// The returned matrix is allocated internally.
    /// </summary>
    public static FloatComplexMatrix operator -(FloatComplexMatrix A)
    {
      FloatComplexMatrix result = new FloatComplexMatrix(A.rows_, A.cols_);

      for (int i = 0; i < result.rows_; i++)
        for (int j = 0; j < result.cols_; j++)
          result[i, j] = -A[i, j];
      return result;
    }


    /// <summary>
    /// The matrix arithmetic addition function object. 
    /// </summary>
    /// <remarks>
    /// Adds Matrix <c>B</c> to Matrix <c>A</c>
    /// and places the sum in the returned Matrix <c>C</c>.  
    /// The dimensions of <c>A</c> and <c>B</c> must be the same.  
    /// </remarks>
    public static FloatComplexMatrix operator +(FloatComplexMatrix A, FloatComplexMatrix B)
    {
      if (!A.CheckSize(B.rows_, B.cols_))
        throw new MismatchedSizeException("Adding matrices",
            A.rows_, A.cols_, B.rows_, B.cols_);

      FloatComplexMatrix result = new FloatComplexMatrix(A.rows_, A.cols_);

      Kernel.DotNetBlas.Add(A.rows_, A.cols_, A.dataBlock_, A.rowStride_, A.colStride_,
          B.dataBlock_, B.rowStride_, B.colStride_,
          result.dataBlock_, result.rowStride_, result.colStride_);
      return result;
    }

    /// <summary>
    /// The matrix number addition function object. 
    /// </summary>
    /// <remarks>
    /// Adds Complex <c>s</c> to each element of Matrix <c>A</c>
    /// and places the sum in the returned Matrix.  
    /// The returned matrix is allocated internally.
    /// </remarks>
    public static FloatComplexMatrix operator +(FloatComplexMatrix A, FloatComplex s)
    {
      FloatComplexMatrix result = new FloatComplexMatrix(A.rows_, A.cols_, s);
      Kernel.DotNetBlas.Add(A.rows_, A.cols_, A.dataBlock_, A.rowStride_, A.colStride_,
          result.dataBlock_, result.rowStride_, result.colStride_);
      return result;
    }

    /// <summary>
    /// The number matrix addition function object.
    /// </summary>
    /// <remarks>
    /// Returns the result of adding Complex <c>s</c> to each Matrix <c>A</c> element. 
    /// The returned matrix is allocated internally.
    /// </remarks>
    public static FloatComplexMatrix operator +(FloatComplex s, FloatComplexMatrix A)
    {
      return A + s;
    }

    /// <summary>
    /// The matrix arithmetic subtraction function object. 
    /// </summary>
    /// <remarks>
    /// Subtracts Matrix <c>B</c> from Matrix <c>A</c>
    /// and places the result Matrix in the returned Matrix.  
    /// The dimensions of <c>A</c> and <c>B</c> must be the same.  
    /// The returned matrix is allocated internally.
    /// </remarks>
    public static FloatComplexMatrix operator -(FloatComplexMatrix A, FloatComplexMatrix B)
    {
      if (!A.CheckSize(B.rows_, B.cols_))
        throw new MismatchedSizeException("Subtracting matrices",
            A.rows_, A.cols_, B.rows_, B.cols_);

      FloatComplexMatrix result = new FloatComplexMatrix(A.rows_, A.cols_);

      Kernel.DotNetBlas.Subtract(A.rows_, A.cols_,
          A.dataBlock_, A.rowStride_, A.colStride_,
          B.dataBlock_, B.rowStride_, B.colStride_,
          result.dataBlock_, result.rowStride_, result.colStride_);
      return result;
    }

    // matrix - number

    /// <summary>
    /// The matrix number subtraction function object. 
    /// </summary>
    /// <remarks>
    /// Subtracts Complex <c>s</c> from each element of Matrix <c>A</c> 
    /// and places the result with the same dimensions as Matrix <c>A</c>.  
    /// The returned matrix is allocated internally.
    /// </remarks>
    public static FloatComplexMatrix operator -(FloatComplexMatrix A, FloatComplex s)
    {
      FloatComplexMatrix result = new FloatComplexMatrix(A.rows_, A.cols_, -s);
      Kernel.DotNetBlas.Add(A.rows_, A.cols_, A.dataBlock_, A.rowStride_, A.colStride_,
          result.dataBlock_, result.rowStride_, result.colStride_);
      return result;
    }

    // number - matrix

    /// <summary>
    /// The number matrix subtraction function object. 
    /// </summary>
    /// <remarks>
    /// Subtracts each element of Matrix <c>A</c> from Complex <c>s</c> and
    /// places the result  in the returned Matrix.  
    /// The returned matrix is allocated internally.
    /// </remarks>
    public static FloatComplexMatrix operator -(FloatComplex s, FloatComplexMatrix A)
    {
      FloatComplexMatrix result = new FloatComplexMatrix(A.rows_, A.cols_, s);
      Kernel.DotNetBlas.Subtract(result.rows_, result.cols_,
          result.dataBlock_, result.rowStride_, result.colStride_,
          A.dataBlock_, A.rowStride_, A.colStride_);
      return result;
    }

    // Matrix * Matrix

    /// <summary>
    /// The matrix multiplication function object. 
    /// </summary>
    /// <remarks>
    /// Multiplies Matrix <c>A</c> by Matrix <c>B</c> and places the product in
    /// the  returned Matrix.  The dimensions of <c>A</c> and  <c>B</c> must be the same.
    /// If this precondition is not met then a <c>MismatchedSizeException</c> is 
    /// thrown.
    /// </remarks>
    public static FloatComplexMatrix operator *(FloatComplexMatrix A, FloatComplexMatrix B)
    {
      if (!A.CheckSize(B.rows_, B.cols_))
        throw new MismatchedSizeException("Multiplying matrices",
            A.rows_, A.cols_, B.rows_, B.cols_);

      FloatComplexMatrix result = new FloatComplexMatrix(A.rows_, A.cols_);

      Kernel.DotNetBlas.Multiply(A.rows_, A.cols_,
          A.dataBlock_, A.rowStride_, A.colStride_,
          B.dataBlock_, B.rowStride_, B.colStride_,
          result.dataBlock_, result.rowStride_, result.colStride_);
      return result;
    }

    //Matrix * number

    /// <summary>
    /// The matrix multiplication function object. 
    /// </summary>
    /// <remarks>
    /// Multiplies each element of Matrix <c>A</c> by Complex
    /// <c>s</c> and places the product in
    /// the  returned Matrix.  The returned matrix is allocated internally.
    /// </remarks>
    public static FloatComplexMatrix operator *(FloatComplexMatrix A, FloatComplex s)
    {
      return s * A;
    }

    // number * Matrix

    /// <summary>
    /// The number matrix multiplication function object. 
    /// </summary>
    /// <remarks>
    /// Multiplies Complex <c>s</c> by each element of Matrix <c>A</c> and
    /// places the product in the  returned Matrix.  
    /// The returned matrix is allocated internally.
    /// </remarks>
    public static FloatComplexMatrix operator *(FloatComplex s, FloatComplexMatrix A)
    {
      FloatComplexMatrix result = new FloatComplexMatrix(A.rows_, A.cols_);

      Kernel.DotNetBlas.Scale(A.rows_, A.cols_, s,
          A.dataBlock_, A.rowStride_, A.colStride_,
          result.dataBlock_, result.rowStride_, result.colStride_);
      return result;
    }

    // Matrix / Matrix

    /// <summary>
    /// The matrix division function object.
    /// Divides Matrix <c>A</c> by Matrix <c>B</c> elementwise, i.e., returns a matrix
    /// whose <c>i</c>, <c>j</c>th element is the quotient  <c>A[i,j]/B[i, j]</c>.  
    /// The dimensions of <c>A</c> and <c>B</c> must be the same.  
    /// The returned Matrix is allocated internally.
    /// </summary>
    public static FloatComplexMatrix operator /(FloatComplexMatrix A, FloatComplexMatrix B)
    {
      if (!A.CheckSize(B.rows_, B.cols_))
        throw new MismatchedSizeException("Dividing matrices",
            A.rows_, A.cols_, B.rows_, B.cols_);

      FloatComplexMatrix result = new FloatComplexMatrix(A.rows_, A.cols_);

      Kernel.DotNetBlas.Divide(A.rows_, A.cols_,
          A.dataBlock_, A.rowStride_, A.colStride_,
          B.dataBlock_, B.rowStride_, B.colStride_,
          result.dataBlock_, result.rowStride_, result.colStride_);
      return result;
    }

    // Matrix / number

    /// <summary>
    /// The matrix division function object.
    /// Divides each element of <c>A</c> by Complex <c>s</c>.  
    /// The returned matrix is allocated internally.
    /// </summary>
    public static FloatComplexMatrix operator /(FloatComplexMatrix A, FloatComplex s)
    {
      FloatComplex tmp = 1.0f / s;
      return tmp * A;
    }

    // number / Matrix

    /// <summary>
    /// The number matrix division function object.
    /// Divides Complex <c>s</c> by each element of Matrix <c>A</c>.  
    /// The returned matrix is allocated internally.
    /// </summary>
    public static FloatComplexMatrix operator /(FloatComplex s, FloatComplexMatrix A)
    {
      FloatComplexMatrix result = new FloatComplexMatrix(A.rows_, A.cols_, s);
      Kernel.DotNetBlas.Divide(A.rows_, A.cols_, result.dataBlock_, result.rowStride_,
          result.colStride_, A.dataBlock_, A.rowStride_, A.colStride_);
      return result;
    }
  }
}
