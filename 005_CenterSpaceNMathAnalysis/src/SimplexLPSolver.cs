/*
 * Solves linear programs with a two-phase simplex method on a dense tableau and maximises the
 * objective: phase two keeps pivoting while some objective-row entry exceeds the tolerance. The
 * public Solve overloads either validate a general system or first turn per-variable bounds into
 * extra less-than and greater-than rows. All of them reach SolveNoCheck, which builds the tableau
 * with GetTableau, runs simplx and maps its integer result to a SolutionStatus. simplx relies on
 * simp1 to pick the pivot column, simp2 to pick the pivot row by a ratio test, and simp3 to
 * perform the exchange in place. Constraint rows must be ordered less-than, then greater-than,
 * then equality, and each solve replaces the result held in solution_, optimalValue_ and status_.
 */
using System;
using System.Runtime.Serialization;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis
{
  /// <include file='nadoc.xml' path='doc/class[@name="SimplexLPSolver"]/*'/>
  [Serializable]
  public class SimplexLPSolver : ICloneable, ISerializable
  {
    #region Constructors

    /// <include file='nadoc.xml' path='doc/class[@name="SimplexLPSolver"]/constructor[@name="Default"]/*'/>
    public SimplexLPSolver() : this( DEFAULT_TOLERANCE )
    { }

    /// <include file='nadoc.xml' path='doc/class[@name="SimplexLPSolver"]/constructor[@name="double"]/*'/>
    public SimplexLPSolver( double tolerance )
    {
      // Only the tolerance is set here; solution_, optimalValue_ and status_ keep their field
      // initialisers (null, NaN, Infeasible), so IsGood is false until a solve succeeds.
      tolerance_ = tolerance;
    }

    #endregion Constructors

    #region ISerializable Members

    /* ISerializable implementation using the SerializationInfo implementation. 
     * This handles reconstructing the object from the SerializationInfo. */

    #region Protected Constructor
    /*  The ISerializable implementation requires an additional constructor
     *  that takes a SerializationInfo and StreamingContext as parameters.
     *  Here we reconstruct the object from the SerializationInfo. */

    /// <include file='nadoc-serial.xml' path='doc/class[@name="SimplexLPSolver"]/constructor[@name="SerializationInfo_StreamingContext"]/*'/>
    public SimplexLPSolver( SerializationInfo si, StreamingContext ctx )
    {
      // pull out data from the SerializationInfo in the same order it was entered
      solution_ = (DoubleVector)si.GetValue( SolutionName, typeof( DoubleVector ) );
      // Each value is looked up by the same name constant that GetObjectData stored it under, so
      // the names must match on both sides.
      optimalValue_ = si.GetDouble( OptimalValueName );
      status_ = ( SolutionStatus )si.GetValue(
         StatusName, typeof( SolutionStatus ) );
      tolerance_ = si.GetDouble( ToleranceName );
    }

    #endregion Protected Constructor

    /// <summary>
    /// These keys are shared by GetObjectData and the serialization constructor; renaming one stops
    /// data written under the old name from being read.
    /// </summary>
    private const string SolutionName = "Solution";
    private const string OptimalValueName = "OptimalValue";
    private const string StatusName = "Status";
    private const string ToleranceName = "Tolerance";

    #endregion ISerializable Members

    #region Public Static Methods

    /// <include file='nadoc.xml' path='doc/class[@name="SimplexLPSolver"]/prop[@name="DefaultTolerance"]/*'/>
    public static double DefaultTolerance
    {
      get
      {
        return DEFAULT_TOLERANCE;
      }
      set
      {
        // Changes a static value shared by every instance; only solvers created afterwards with
        // the parameterless constructor pick it up, and existing ones keep their own tolerance_.
        DEFAULT_TOLERANCE = value;
      }
    }

    #endregion Public Static Methods

    #region Public Properties

    /// <include file='nadoc.xml' path='doc/class[@name="SimplexLPSolver"]/prop[@name="Status"]/*'/>
    public SolutionStatus Status
    {
      get
      {
        return status_;
      }
    }

    /// <include file='nadoc.xml' path='doc/class[@name="SimplexLPSolver"]/prop[@name="Solution"]/*'/>
    public DoubleVector Solution
    {
      get
      {
        return solution_;
      }
    }

    /// <include file='nadoc.xml' path='doc/class[@name="SimplexLPSolver"]/prop[@name="OptimalValue"]/*'/>
    public double OptimalValue
    {
      get
      {
        return optimalValue_;
      }
    }

    /// <include file='nadoc.xml' path='doc/class[@name="SimplexLPSolver"]/prop[@name="IsGood"]/*'/>
    public bool IsGood
    {
      get
      {
        // Unbounded and Infeasible both give false, as does a fresh solver, because status_ starts
        // as Infeasible.
        return status_ == SolutionStatus.FiniteSolutionFound;
      }
    }

    /// <include file='nadoc.xml' path='doc/class[@name="SimplexLPSolver"]/prop[@name="Tolerance"]/*'/>
    public double Tolerance
    {
      get
      {
        return tolerance_;
      }
      set
      {
        tolerance_ = value;
      }
    }


    #endregion Public Properties

    #region ICloneable Members

    /// <summary>Returns a copy of this object.</summary>
    /// <returns>A copy of this object.</returns>
    public object Clone()
    {
      // Starts from the default tolerance, which is overwritten below with this instance's value.
      SimplexLPSolver clone = new SimplexLPSolver();

      // A null solution (before any solve, or after an unbounded or infeasible one) stays null in
      // the clone; otherwise the clone holds what solution_.Clone() returns instead of the same
      // reference.
      if( solution_ != null )
      {
        clone.solution_ = (DoubleVector)solution_.Clone();
      }
      clone.optimalValue_ = optimalValue_;
      clone.status_ = status_;
      clone.tolerance_ = tolerance_;

      return clone;
    }

    #endregion ICloneable Members

    #region Public Methods

    /* ISerializable Members. */

    /* A public implementation of ISerializable's GetObjectData(). 
     * Here we fill up the SerializationInfo so it has enough data to
     * reconstruct the object. */
    /// <include file='nadoc-serial.xml' path='doc/class[@name="SimplexLPSolver"]/method[@name="GetObjectData.SerializationInfo.StreamingContext"]/*'/>
    public virtual void GetObjectData( SerializationInfo si,
                                       StreamingContext ctx )
    {
      // solution_ may be null here when no finite solution is held.
      si.AddValue( SolutionName, solution_ );
      si.AddValue( OptimalValueName, optimalValue_ );
      si.AddValue( StatusName, status_ );
      si.AddValue( ToleranceName, tolerance_ );
    }

    #region Solve with bounds

    /// <include file='nadoc.xml' path='doc/class[@name="SimplexLPSolver"]/method[@name="Solve.DoubleVector.DoubleVector"]/*'/>
    public DoubleVector Solve( DoubleVector objectiveFunction,
                               DoubleVector upperBounds )
    {
      // Only the bounds are validated; CheckConstraints is not run because the constraint system
      // is built in this method.
      CheckBounds( objectiveFunction, upperBounds );

      DoubleMatrix constraints = new DoubleMatrix(
          2 * upperBounds.Length, upperBounds.Length );

      DoubleVector rightHandSides = new DoubleVector( 2 * upperBounds.Length );


      // Row i gets a single 1 in column i with right-hand side upperBounds[i], that is x_i <= u_i;
      // for u = (5, 3) the rows are [1, 0] <= 5 and [0, 1] <= 3.
      for( int i = 0; i < upperBounds.Length; i++ )
      {
        constraints[ i, i ] = 1.0;
        rightHandSides[ i ] = upperBounds[ i ];
      }

      // All bound rows are passed as less-than constraints, with no greater-than or equality rows.
      return SolveNoCheck( objectiveFunction, constraints, rightHandSides,
                           upperBounds.Length, 0, 0 );
    }

    /// <include file='nadoc.xml' path='doc/class[@name="SimplexLPSolver"]/method[@name="Solve.DoubleVector.DoubleVector.DoubleVector"]/*'/>
    public DoubleVector Solve( DoubleVector objectiveFunction,
                               DoubleVector lowerBounds,
                               DoubleVector upperBounds )
    {

      CheckBounds( objectiveFunction, lowerBounds, upperBounds );

      DoubleMatrix constraints = new DoubleMatrix(
          2 * lowerBounds.Length, lowerBounds.Length );

      DoubleVector rightHandSides = new DoubleVector( 2 * lowerBounds.Length );


      // Rows 0 to n-1 hold x_i <= upperBounds[i].
      for( int i = 0; i < upperBounds.Length; i++ )
      {
        constraints[ i, i ] = 1.0;
        rightHandSides[ i ] = upperBounds[ i ];
      }

      // Rows n to 2n-1 hold x_i >= lowerBounds[i], after the less-than rows as simplx requires;
      // for u = (5, 3) and l = (1, 0) the rows are x1 <= 5, x2 <= 3, x1 >= 1, x2 >= 0.
      for( int i = 0; i < lowerBounds.Length; i++ )
      {
        constraints[ upperBounds.Length + i, i ] = 1.0;
        rightHandSides[ upperBounds.Length + i ] = lowerBounds[ i ];
      }

      return SolveNoCheck( objectiveFunction, constraints, rightHandSides,
                           upperBounds.Length, lowerBounds.Length, 0 );
    }

    /// <include file='nadoc.xml' path='doc/class[@name="SimplexLPSolver"]/method[@name="Solve.DoubleVector.DoubleMatrix.DoubleVector.int.int.int.DoubleVector"]/*'/>
    public DoubleVector Solve( DoubleVector objectiveFunction,
                               DoubleMatrix constraints,
                               DoubleVector rightHandSides,
                               int numLessThan, int numGreaterThan,
                               int numEqual,
                               DoubleVector upperBounds )
    {
      // The system is rebuilt so the bound rows sit right after the caller's less-than rows and
      // before the greater-than and equality rows. With 2 less-than, 1 greater-than and 1 equality
      // row and 3 variables, the new rows are 0-1 less-than, 2-4 bounds, 5 greater-than and 6
      // equality.
      CheckBounds( objectiveFunction, upperBounds );
      DoubleMatrix newConstraints = new DoubleMatrix(
          constraints.Rows + upperBounds.Length, constraints.Cols );

      DoubleVector newRightHandSides = new DoubleVector(
          rightHandSides.Length + upperBounds.Length );

      // Each block copy is guarded by its count, so an absent block builds no Slice.
      if( numLessThan > 0 )
      {
        newConstraints[ new Slice( 0, numLessThan, 1 ), Slice.All ] =
          constraints[ new Slice( 0, numLessThan, 1 ), Slice.All ];

        newRightHandSides[ new Slice( 0, numLessThan, 1 ) ] =
          rightHandSides[ new Slice( 0, numLessThan, 1 ) ];
      }

      // Bound row numLessThan + i has a 1 in column i and right-hand side upperBounds[i].
      for( int i = 0; i < upperBounds.Length; i++ )
      {
        newConstraints[ numLessThan + i, i ] = 1.0;
        newRightHandSides[ numLessThan + i ] = upperBounds[ i ];
      }

      if( numGreaterThan > 0 )
      {
        newConstraints[ new Slice( numLessThan + upperBounds.Length, numGreaterThan, 1 ),
        Slice.All ] =
          constraints[ new Slice( numLessThan, numGreaterThan, 1 ), Slice.All ];

        newRightHandSides[ new Slice( numLessThan + upperBounds.Length,
            numGreaterThan, 1 ) ] =
          rightHandSides[ new Slice( numLessThan, numGreaterThan, 1 ) ];
      }

      if( numEqual > 0 )
      {
        newConstraints[ new Slice( numLessThan + numGreaterThan
                + upperBounds.Length, numEqual, 1 ), Slice.All ] =
          constraints[ new Slice( numLessThan + numGreaterThan, numEqual, 1 ),
          Slice.All ];

        newRightHandSides[ new Slice( numLessThan + numGreaterThan
                                      + upperBounds.Length, numEqual, 1 ) ] =
          rightHandSides[ new Slice( numLessThan + numGreaterThan, numEqual ) ];
      }

      // Goes through the validating Solve, so CheckConstraints checks the combined system, with
      // the bound rows counted as less-than constraints.
      return Solve( objectiveFunction, newConstraints, newRightHandSides,
                    numLessThan + upperBounds.Length, numGreaterThan, numEqual );
    }

    /// <include file='nadoc.xml' path='doc/class[@name="SimplexLPSolver"]/method[@name="Solve.DoubleVector.DoubleMatrix.DoubleVector.int.int.int.DoubleVector.DoubleVector"]/*'/>
    public DoubleVector Solve( DoubleVector objectiveFunction,
                               DoubleMatrix constraints,
                               DoubleVector rightHandSides,
                               int numLessThan, int numGreaterThan,
                               int numEqual,
                               DoubleVector lowerBounds,
                               DoubleVector upperBounds )
    {
      // The layout is less-than rows, upper-bound rows, greater-than rows, lower-bound rows, then
      // equality rows. With 2 less-than, 1 greater-than and 1 equality row and 3 variables that is
      // rows 0-1, 2-4, 5, 6-8 and 9, ten in all.
      CheckBounds( objectiveFunction, lowerBounds, upperBounds );

      DoubleMatrix newConstraints = new DoubleMatrix(
          constraints.Rows + 2 * lowerBounds.Length, constraints.Cols );

      DoubleVector newRightHandSides = new DoubleVector(
          rightHandSides.Length + 2 * lowerBounds.Length );

      if( numLessThan > 0 )
      {
        newConstraints[ new Slice( 0, numLessThan, 1 ), Slice.All ] =
          constraints[ new Slice( 0, numLessThan, 1 ), Slice.All ];

        newRightHandSides[ new Slice( 0, numLessThan, 1 ) ] =
          rightHandSides[ new Slice( 0, numLessThan, 1 ) ];
      }

      for( int i = 0; i < upperBounds.Length; i++ )
      {
        newConstraints[ numLessThan + i, i ] = 1.0;
        newRightHandSides[ numLessThan + i ] = upperBounds[ i ];
      }

      if( numGreaterThan > 0 )
      {
        newConstraints[ new Slice( numLessThan + upperBounds.Length, numGreaterThan, 1 ),
        Slice.All ] =
          constraints[ new Slice( numLessThan, numGreaterThan, 1 ), Slice.All ];

        newRightHandSides[ new Slice( numLessThan + upperBounds.Length, numGreaterThan, 1 ) ] =
          rightHandSides[ new Slice( numLessThan, numGreaterThan, 1 ) ];
      }

      // Lower-bound rows follow the caller's greater-than rows so that together they form one
      // contiguous greater-than block.
      for( int i = 0; i < lowerBounds.Length; i++ )
      {
        newConstraints[ numLessThan + upperBounds.Length + numGreaterThan + i, i ] = 1.0;
        newRightHandSides[ numLessThan + upperBounds.Length + numGreaterThan + i ] =
          lowerBounds[ i ];
      }

      if( numEqual > 0 )
      {
        newConstraints[ new Slice( numLessThan + numGreaterThan
                                   + 2 * upperBounds.Length, numEqual, 1 ), Slice.All ] =
                                     constraints[ new Slice( numLessThan + numGreaterThan, numEqual, 1 ),
                                     Slice.All ];

        newRightHandSides[ new Slice( numLessThan + numGreaterThan
                                      + 2 * upperBounds.Length, numEqual, 1 ) ] =
                                        rightHandSides[ new Slice( numLessThan + numGreaterThan, numEqual ) ];
      }

      // Upper bounds join the less-than count and lower bounds the greater-than count.
      return Solve( objectiveFunction, newConstraints, newRightHandSides,
                    numLessThan + upperBounds.Length, numGreaterThan + lowerBounds.Length,
                    numEqual );
    }

    #endregion Solve with bounds

    #region Solve without bounds

    /// <include file='nadoc.xml' path='doc/class[@name="SimplexLPSolver"]/method[@name="Solve.DoubleVector.DoubleMatrix.DoubleVector.int.int.int"]/*'/>
    public DoubleVector Solve( DoubleVector objectiveFunction,
                               DoubleMatrix constraints,
                               DoubleVector rightHandSides,
                               int numLessThan,
                               int numGreaterThan,
                               int numEqual )
    {
      // Validation runs first, so SolveNoCheck can assume that row counts, lengths and
      // right-hand-side signs agree.
      CheckConstraints( objectiveFunction, constraints, rightHandSides,
                        numLessThan, numGreaterThan, numEqual );

      return SolveNoCheck( objectiveFunction, constraints, rightHandSides,
                           numLessThan, numGreaterThan, numEqual );
    }

    #endregion Solve without bounds

    #region Error checking

    /// <summary>
    /// Runs the bound checks and then the constraint checks, throwing on the first rule broken.
    /// </summary>
    private static void Check( DoubleVector objectiveFunction,
                               DoubleMatrix constraints,
                               DoubleVector rightHandSides,
                               int numLessThan, int numGreaterThan,
                               int numEqual,
                               DoubleVector lowerBounds,
                               DoubleVector upperBounds )
    {
      CheckBounds( objectiveFunction, lowerBounds, upperBounds );
      CheckConstraints( objectiveFunction, constraints, rightHandSides,
                        numLessThan, numGreaterThan, numEqual );
    }

    /// <summary>
    /// Upper bounds must match the number of variables and all lie strictly above zero, so a zero
    /// bound is rejected.
    /// </summary>
    private static void CheckBounds( DoubleVector objectiveFunction,
                                     DoubleVector upperBounds )
    {
      if( upperBounds == null )
        throw new InvalidArgumentException( "Upper bounds are null" );

      if( upperBounds.Length != objectiveFunction.Length )
        throw new InvalidArgumentException( "Bounds must have same length as " +
                                            "the number of variables." );

      if( NMathFunctions.MinValue( upperBounds ) <= 0.0 )
        throw new InvalidArgumentException( "Upper bounds must be positive." );
    }

    /// <summary>
    /// Lower bounds may be zero but not negative and upper bounds must be positive; both lengths
    /// must equal each other and the variable count.
    /// </summary>
    private static void CheckBounds( DoubleVector objectiveFunction,
                                     DoubleVector lowerBounds,
                                     DoubleVector upperBounds )
    {
      if( lowerBounds == null || upperBounds == null )
        throw new InvalidArgumentException( "Bounds are null" );

      if( lowerBounds.Length != upperBounds.Length )
        throw new MismatchedSizeException( "Bounds have different lengths." );

      if( lowerBounds.Length != objectiveFunction.Length )
        throw new InvalidArgumentException( "Bounds must have same length as " +
                                            "the number of variables." );

      if( NMathFunctions.MinValue( lowerBounds ) < 0.0 )
        throw new InvalidArgumentException( "Lower bounds must be non-negative." );
      if( NMathFunctions.MinValue( upperBounds ) <= 0.0 )
        throw new InvalidArgumentException( "Upper bounds must be positive." );

      // Equal bounds pass this loop, for example l = u = 2.
      for( int i = 0; i < lowerBounds.Length; i++ )
        if( lowerBounds[ i ] > upperBounds[ i ] )
          throw new InvalidArgumentException( "Lower bounds must be less than upper bounds." );
    }

    /// <summary>
    /// Enforces the shape the tableau code relies on: at least one variable and one constraint,
    /// non-negative counts summing to the row count, one right-hand side per row and one column per
    /// variable.
    /// </summary>
    private static void CheckConstraints( DoubleVector objectiveFunction,
                                          DoubleMatrix constraints,
                                          DoubleVector rightHandSides,
                                          int numLessThan, int numGreaterThan,
                                          int numEqual )
    {
      if( objectiveFunction == null )
        throw new InvalidArgumentException( "Objective function is null." );
      if( objectiveFunction.Length == 0 )
        throw new InvalidArgumentException( "There are zero terms in the " +
                                            "objective function." );
      if( constraints == null )
        throw new InvalidArgumentException( "Constraints matrix is null." );
      if( constraints.Rows == 0 )
        throw new InvalidArgumentException( "There are no constraints." );
      if( rightHandSides == null )
        throw new InvalidArgumentException( "Right-hand sides vector is null." );
      if( rightHandSides.Length == 0 )
        throw new InvalidArgumentException( "There are no right-hand sides." );

      if( numLessThan < 0 )
        throw new InvalidArgumentException( "Must have non-negative number of "
                                            + "less-than constraints." );
      if( numGreaterThan < 0 )
        throw new InvalidArgumentException( "Must have non-negative number of "
                                            + "greater-than constraints." );
      if( numEqual < 0 )
        throw new InvalidArgumentException( "Must have non-negative number of "
                                            + "equality constraints." );

      if( constraints.Rows != numLessThan + numGreaterThan + numEqual )
        throw new MismatchedSizeException(
            "Number of constraints don't add up to numbers indicated." );
      if( constraints.Rows != rightHandSides.Length )
        throw new MismatchedSizeException(
            "Number of constraints differs from number of right-hand sides. " );
      if( constraints.Cols != objectiveFunction.Length )
        throw new MismatchedSizeException( "Number of variables in constraints"
                                           + " matrix doesn't match the number of terms in the objective "
                                           + "function." );
      // Right-hand sides must be non-negative because simplx starts with slack or artificial
      // variable n + i basic in row i, and their values are those right-hand sides.
      if( NMathFunctions.MinValue( rightHandSides ) < 0.0 )
        throw new InvalidArgumentException( "Right-hand sides must be "
                                            + "non-negative." );
    }

    #endregion Error checking

    #endregion Public Methods

    #region Private and Protected Methods

    private DoubleVector SolveNoCheck( DoubleVector objectiveFunction,
                                       DoubleMatrix constraints,
                                       DoubleVector rightHandSides,
                                       int numLessThan, int numGreaterThan,
                                       int numEqual )
    {
      // Clearing the results first means a failed solve never leaves the previous solution
      // visible.
      solution_ = null;
      optimalValue_ = Double.NaN;
      DoubleMatrix tableau = GetTableau( objectiveFunction,
                                         constraints, rightHandSides );

      int numVars = objectiveFunction.Length;
      int numEqns = constraints.Rows;
      // Both arrays are one element longer because simplx indexes them from 1. iposv[i] names the
      // variable basic in row i and izrov[k] the non-basic one in column k; indices above numVars
      // denote slack or artificial variables.
      int[] izrov = new int[ numVars + 1 ];
      int[] iposv = new int[ numEqns + 1 ];
      int fail = simplx( tableau, numEqns, numVars, numLessThan, numGreaterThan,
                         numEqual, ref izrov, ref iposv, tolerance_ );

      // simplx returns 0 for optimal, 1 for unbounded and -1 for infeasible.
      switch( fail )
      {
        case 0:
          SetSolution( numVars, tableau, iposv, izrov );
          status_ = SolutionStatus.FiniteSolutionFound;
          // The objective value is recomputed from the solution; for example, objective (3, 2)
          // with solution (4, 0) gives 12.
          optimalValue_ = Core.NMathFunctions.Dot( solution_,
                                                   objectiveFunction );
          break;
        case 1:
          status_ = SolutionStatus.Unbounded;
          solution_ = null;
          optimalValue_ = Double.NaN;
          break;
        case -1:
          status_ = SolutionStatus.Infeasible;
          solution_ = null;
          optimalValue_ = Double.NaN;
          break;
        default:
          break;
      }

      return solution_;
    }

    /// <summary>
    /// Builds a (rows + 3) by (vars + 2) matrix whose row 0 and column 0 are unused, so simplx's
    /// 1-based indices map directly. Row 1 is the objective, rows 2..m+1 are the constraints and
    /// row m+2 is the phase-one auxiliary row; column 1 holds right-hand sides and columns 2..n+1
    /// the coefficients.
    /// </summary>
    private DoubleMatrix GetTableau( DoubleVector objFtn,
                                     DoubleMatrix constraints,
                                     DoubleVector rhs )
    {
      int tableauRows = constraints.Rows + 3;
      int tableauCols = objFtn.Length + 2;

      DoubleMatrix tableau = new DoubleMatrix( tableauRows, tableauCols );

      // tableauMid is addressed from row 1 and column 1 of tableau, and the assignments below are
      // made through it.
      DoubleMatrix tableauMid = tableau[
                                  new Range( 1, Position.End, 1 ),
                                  new Range( 1, Position.End, 1 ) ];

      // Coefficients are stored negated, the sign convention simp2 relies on: a row limits the
      // growth of a column only where its entry there is below -tolerance.
      Slice rowsToAdd = new Slice( 1, constraints.Rows, 1 );
      Slice colsToAdd = new Slice( 1, constraints.Cols, 1 );

      // Add negative of constraints to subtableau.

      tableauMid[ rowsToAdd, colsToAdd ] = -constraints;

      // Add the right-hand sides to the first column of the subtableau.
      tableauMid.Col( 0 )[ rowsToAdd ] = rhs;

      // Add the objective function to the first row of the subtableau.

      tableauMid[ 0, 0 ] = 0.0;
      tableauMid[ 0, colsToAdd ] = objFtn;

      return tableau;
    }

    // set the 'solution_' vector
    private void SetSolution( int numVars, DoubleMatrix tableau,
                              int[] iposv, int[] izrov )
    {
      // Only variables that are basic in some row are written, each taking the right-hand-side
      // column of that row; a variable basic in no row is not assigned. For each variable j the
      // whole of iposv is scanned.
      solution_ = new DoubleVector( numVars );
      for( int j = 1; j <= solution_.Length; j++ )
      {
        for( int i = 1; i < iposv.Length; i++ )
        {
          if( iposv[ i ] == j )
          {
            // Basis row i sits at tableau row i + 1 because row 1 holds the objective.
            solution_[ j - 1 ] = tableau[ i + 1, 1 ];
          }
        }
      }
    }

    // This function has been translated from FORTRAN to C# directly.
    // See [ NumRec53 ] for more details.

    private static int simplx( DoubleMatrix a, int m, int n,
                               int m1, int m2, int m3,
                               ref int[] izrov, ref int[] iposv,
                               double tolerance )
    {
      // m1, m2 and m3 count the less-than, greater-than and equality rows, which must appear in
      // that order among the m rows; a keeps the layout from GetTableau and is changed in place.
      int i, ip = 0, phase, j, k, kh, kp = 0, nl1, nl2, swap;

      // l1 lists the nl1 columns still allowed to enter the basis, l2 the nl2 rows for the ratio
      // test, and l3 marks greater-than rows whose column has not yet been flipped; all are
      // 1-based.
      int[] l1 = new int[ n + 2 ];
      int[] l2 = new int[ m + 1 ];
      int[] l3 = new int[ m + 1 ];

      double bmax = 0.0, q1 = 0.0;

      //****************************************************************
      // Constructs the simplex tableau.
      //****************************************************************

      nl1 = n;

      // Initially every original variable is non-basic and row i is covered by its slack or
      // artificial variable n + i.
      for( k = 1; k <= n; k++ )
      {
        izrov[ k ] = k;
        l1[ k ] = k;
      }

      nl2 = m;

      for( i = 1; i <= m; i++ )
      {
        l2[ i ] = i;
        iposv[ i ] = n + i;
      }

      for( i = 1; i <= m2; i++ )
      {
        l3[ i ] = 1;
      }

      phase = 0;
      // Phase one is needed only when greater-than or equality rows exist, since less-than rows
      // with non-negative right-hand sides are feasible with their slacks basic.
      if( m2 + m3 != 0 )
      {
        //**************************************************************
        // Begins searching for an initial feasible solution by
        // minimizing the sum of the artificial variables.
        //**************************************************************

        phase = 1;
        // Row m + 2 gets the negated column sums over the greater-than and equality rows; with
        // stored negated coefficients, one such row with b = 4 and coefficients (1, 2) makes the
        // auxiliary row (-4, 1, 2).
        for( k = 1; k <= n + 1; k++ )
        {
          q1 = 0.0;
          for( i = m1 + 1; i <= m; i++ )
          {
            q1 = q1 + a[ i + 1, k ];
          }
          a[ m + 2, k ] = -q1;
        }

        for( ; ; )
        {
          //
          // Finds the maximum coefficient of the artificial variables.
          //
          simp1( a, m + 1, l1, nl1, 0, ref kp, ref bmax );

          bool pivotOnArtificial = false;

          // If no column can still improve the auxiliary row while its right-hand side stays below
          // -tolerance, the artificial variables cannot all reach zero.
          if( bmax <= tolerance && a[ m + 2, 1 ] < -tolerance )
          {
            return -1;                        //noFeasibleSoln
          }
          else if( bmax <= tolerance && a[ m + 2, 1 ] <= tolerance )
          {
            //
            // Removes the artificial variables.
            //
            kh = m1 + m2 + 1;

            // Equality rows start at kh. An equality artificial still basic at zero level is
            // pivoted out on the column holding the largest absolute entry in its row, if that
            // entry is positive.
            if( kh <= m )
            {
              for( ip = kh; ip <= m; ip++ )
              {
                if( iposv[ ip ] == ip + n )
                {
                  simp1( a, ip, l1, nl1, 1, ref kp, ref bmax );

                  if( bmax > 0.0 )
                  {
                    pivotOnArtificial = true;
                    break;
                  }
                }
              }
            }

            if( !pivotOnArtificial )
            {
              // With no artificial left to pivot, phase one ends; greater-than rows still flagged
              // in l3 are negated before phase two begins.
              phase = 0;
              kh--;
              if( m1 + 1 <= kh )
              {
                for( i = m1 + 1; i <= kh; i++ )
                {
                  if( l3[ i - m1 ] == 1 )
                  {
                    for( k = 1; k <= n + 1; k++ )
                    {
                      a[ i + 1, k ] = -a[ i + 1, k ];
                    }
                  }
                }
              }
              break;
            }
          }

          if( !pivotOnArtificial )
          {
            // Find the pivot elements and replace the artificial fariables with a real variable.
            simp2( a, n, l2, nl2, ref ip, kp, ref q1, tolerance );

            if( ip == 0 )
            {
              return -1;                        //noFeasibleSoln
            }
          }

          // During phase one the elimination also updates the auxiliary row m + 2.
          simp3( a, m + 1, n, ip, kp );

          // When an equality row's artificial leaves the basis, its new column kp is removed from
          // l1 so it can never re-enter, and that column is adjusted and negated.
          if( iposv[ ip ] >= ( n + m1 + m2 + 1 ) )
          {
            for( k = 1; k < nl1; k++ )
            {
              if( l1[ k ] == kp )
              {
                break;
              }
            }

            nl1 -= 1;

            for( j = k; j <= nl1; j++ )
            {
              l1[ j ] = l1[ j + 1 ];
            }
            a[ m + 2, kp + 1 ] = a[ m + 2, kp + 1 ] + 1.0;

            for( i = 1; i <= m + 2; i++ )
            {
              a[ i, kp + 1 ] = -a[ i, kp + 1 ];
            }
          }
          else if( iposv[ ip ] >= ( n + m1 + 1 ) )
          {
            // A leaving greater-than artificial has its column sign flipped once, tracked by l3,
            // to turn it into the surplus variable.
            k = iposv[ ip ] - m1 - n;

            if( l3[ k ] != 0 )
            {
              l3[ k ] = 0;
              a[ m + 2, kp + 1 ] = a[ m + 2, kp + 1 ] + 1.0;
              for( i = 1; i <= m + 2; i++ )
              {
                a[ i, kp + 1 ] = -a[ i, kp + 1 ];
              }
            }
          }

          // The entering variable's index moves into the basis list, and the leaving one takes
          // over column kp.
          swap = izrov[ kp ];
          izrov[ kp ] = iposv[ ip ];
          iposv[ ip ] = swap;

          if( phase == 0 )
          {
            break;
          }
        }
      }

      //******************************************************************
      // Initialization is complete, so now we pivot to the optimal
      // solution of the LP.
      //******************************************************************

      for( ; ; )
      {
        // Phase two picks columns from the objective row, passed as mm = 0.
        simp1( a, 0, l1, nl1, 0, ref kp, ref bmax );

        // Stops once no reduced cost in the objective row is above the tolerance, which is the
        // optimality test for maximisation.
        if( bmax <= tolerance )
        {
          return 0;                           // Solution found.
        }

        simp2( a, n, l2, nl2, ref ip, kp, ref q1, tolerance );

        if( ip == 0 )
        {
          return 1;                         // Unbounded solution found.
        }

        // Elimination now stops at row m + 1 and leaves the auxiliary row untouched.
        simp3( a, m, n, ip, kp );

        swap = izrov[ kp ];
        izrov[ kp ] = iposv[ ip ];
        iposv[ ip ] = swap;
      }
    }



    // Determines the pivot column, kp.
    private static void simp1( DoubleMatrix a, int mm,
                               int[] ll, int nll, int iabf,
                               ref int kp, ref double bmax )
    {
      int k;

      double test;

      // With no candidate column left, bmax is 0; otherwise the first candidate seeds the maximum.
      if( nll < 1 )
      {
        // kp is left unchanged in this case.
        bmax = 0.0;
        return;
      }
      // Scans the nll candidate columns in ll for the largest entry of tableau row mm + 1, or the
      // largest absolute value when iabf is non-zero; bmax keeps the signed entry. For entries
      // 0.5, 2 and -3 it picks 2 with iabf = 0 and -3 with iabf = 1.
      kp = ll[ 1 ];

      bmax = a[ mm + 1, kp + 1 ];

      for( k = 2; k <= nll; k++ )
      {
        if( iabf == 0 )
          test = a[ mm + 1, ll[ k ] + 1 ] - bmax;
        else
          test = Math.Abs( a[ mm + 1, ll[ k ] + 1 ] ) - Math.Abs( bmax );

        // Only a strictly larger value replaces the current one, so ties keep the earliest column
        // in ll.
        if( test > 0.0 )
        {
          bmax = a[ mm + 1, ll[ k ] + 1 ];
          kp = ll[ k ];
        }
      }
    }

    // Determines the pivot row, ip. This method is responsible for
    // detecting unbounded solutions and avoiding cycling.

    private static void simp2( DoubleMatrix a, int n, int[] l2,
                               int nl2, ref int ip, int kp,
                               ref double q1,
                               double tolerance )
    {
      int i, ii, k;
      double q = 0.0, q0 = 0.0, qp = 0.0;
      // ip stays 0 when no row has an entry below -tolerance in column kp; phase two reads that as
      // unbounded and phase one as infeasible.
      ip = 0;

      for( i = 1; i <= nl2; i++ )         // loop through all the real variables.
      {
        if( a[ l2[ i ] + 1, kp + 1 ] < -tolerance )
        {
          // The ratio is the right-hand side over the negated entry. Rows with b = 4 and 6 and
          // entries -1 and -3 give 4 and 2, so the second row is chosen with q1 = 2.
          q1 = -a[ l2[ i ] + 1, 1 ] / a[ l2[ i ] + 1, kp + 1 ];
          ip = l2[ i ];
          // This inner loop advances the same i, so after the first candidate row the remaining
          // rows are scanned here and the outer loop then ends.
          for( i++; i <= nl2; i++ )
          {
            ii = l2[ i ];
            if( a[ ii + 1, kp + 1 ] < -tolerance )
            {
              q = -a[ ii + 1, 1 ] / a[ ii + 1, kp + 1 ];

              if( q < q1 )
              {
                ip = ii;
                q1 = q;
              }
              else if( q == q1 )
              {
                // This called stalling - can cause infinite looping!

                // Try to break tie using 1 of 2 alternate rules:
                // (a) if opport cost are equal for different
                // vars, choose one with lower subscript.
                //
                // (b) chose variable that minimizes value of
                // resulting basic variable.

                for( k = 1; k <= n; k++ )
                {
                  // On equal ratios the two rows are compared column by column on -a[row, k + 1] /
                  // a[row, kp + 1] up to the first column where they differ; the smaller value
                  // wins, and if all agree the earlier row is kept.
                  qp = -a[ ip + 1, k + 1 ] / a[ ip + 1, kp + 1 ];
                  q0 = -a[ ii + 1, k + 1 ] / a[ ii + 1, kp + 1 ];

                  if( q0 != qp )
                  {
                    break;
                  }
                }
                if( q0 < qp )       // Rule b
                {
                  ip = ii;
                }
              }
            }
          }
        }
      }
      return;
    }

    // Performs elimination for the pivot element at (ip, kp)
    private static void simp3( DoubleMatrix a,
                               int i1, int k1, int ip, int kp )
    {
      int ii, kk;
      // i1 is the last row index to update (m + 1 in phase one to include the auxiliary row, m in
      // phase two) and k1 the last column index; both loops add 1 because of the 1-based offset.
      double piv = 1.0 / a[ ip + 1, kp + 1 ];

      for( ii = 1; ii <= i1 + 1; ii++ )
      {
        if( ii - 1 != ip )
        {
          // Each non-pivot row first scales its pivot-column entry by piv, then subtracts the
          // pivot row times that entry from every other column.
          a[ ii, kp + 1 ] = a[ ii, kp + 1 ] * piv;
          for( kk = 1; kk <= k1 + 1; kk++ )
          {
            if( kk - 1 != kp )
            {
              a[ ii, kk ] = a[ ii, kk ] - a[ ip + 1, kk ] * a[ ii, kp + 1 ];
            }
          }
        }
      }

      for( kk = 1; kk <= k1 + 1; kk++ )
      {
        if( kk - 1 != kp )
        {
          // The pivot row is scaled by -piv and the pivot entry replaced by its reciprocal; a
          // pivot of -2 multiplies the row by 0.5 and becomes -0.5.
          a[ ip + 1, kk ] = a[ ip + 1, kk ] * -piv;
        }
      }
      a[ ip + 1, kp + 1 ] = piv;
    }
    #endregion

    #region Protected Fields

    /// <summary>Simplex tolerance.</summary>
    /// <remarks>
    /// 
    /// <para>Determines how close to zero the elements of the simplex
    /// vectors must get before they are considered to be so.</para>
    /// 
    /// <para>Higher tolerance values lead to faster but less precise solutions.
    /// Lower values lead to slower more precise values.
    /// Default is 1.0e-7.</para>
    /// 
    /// <para>Setting the tolerance too small may lead to suboptimal
    /// solutions due to numerical rounding errors.</para>
    /// 
    /// </remarks>
    protected double tolerance_;

    /// <summary>
    /// simplx's result -1 maps to Infeasible, whose value is 2.
    /// </summary>
    public enum SolutionStatus
    {
      FiniteSolutionFound = 0,
      Unbounded = 1,
      Infeasible = 2
    }

    /// <summary>
    /// This value is static and can be changed through DefaultTolerance, so a change affects every
    /// solver created later with the default constructor.
    /// </summary>
    protected static double DEFAULT_TOLERANCE = 1e-7;

    /* Fields for LP setup. */
    protected DoubleVector solution_ = null;
    protected double optimalValue_ = Double.NaN;
    /// <summary>
    /// Starts as Infeasible so IsGood is false before any solve.
    /// </summary>
    protected SolutionStatus status_ = SolutionStatus.Infeasible;



    #endregion Protected Fields
  }

}
