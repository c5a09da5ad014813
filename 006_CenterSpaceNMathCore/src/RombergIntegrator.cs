/*
 * Computes a definite integral by Romberg's method. Integrate builds a fresh tableau of
 * (MaximumOrder + 1) rows and columns, filled with NaN. Column 0 of row i is the trapezoid rule
 * with 2^i panels, and the further columns apply Richardson extrapolation. The loop stops once the
 * error estimate is at or below the tolerance or row MaximumOrder is done. The row reached is
 * stored in order_, which the Tableau, Trapezoid, Simpson and Romberg estimate properties then
 * read.
 */
using System;
using System.Runtime.Serialization;
namespace CenterSpace.NMath.Core;

[Serializable]
public class RombergIntegrator : IIntegrator {
    #region Data
    private double errorEstimate_ = double.NaN;

    private int order_ = -1;

    private DoubleMatrix tableau_ = null;

    private const string OrderName = "Order";
    private const string MaximumOrderName = "MaximumOrder";
    private const string ToleranceName = "Tolerance";
    private const string ErrorName = "Error";
    private const string TableauName = "Tableau";

    private int maximumOrder_;
    private double tolerance_;

    private static int DEFAULT_MAX_ORDER = 20;
    private static double DEFAULT_TOLERANCE = 1e-08;

    #endregion

    #region Ctors
    public RombergIntegrator()
        : this(DEFAULT_TOLERANCE, DEFAULT_MAX_ORDER) {
    }

    public RombergIntegrator(double tolerance)
        : this(tolerance, DEFAULT_MAX_ORDER) {
    }

    public RombergIntegrator(int maximumOrder)
        : this(DEFAULT_TOLERANCE, maximumOrder) {
    }

    public RombergIntegrator(double tolerance, int maximumOrder) {
        tolerance_ = tolerance;
        maximumOrder_ = maximumOrder;

        tableau_ = new DoubleMatrix(maximumOrder_ + 1, maximumOrder_ + 1);
    }

    #endregion

    public RombergIntegrator(SerializationInfo si, StreamingContext ctx) {
        order_ = si.GetInt32(OrderName);
        maximumOrder_ = si.GetInt32(MaximumOrderName);
        tolerance_ = si.GetDouble(ToleranceName);

        errorEstimate_ = si.GetDouble(ErrorName);
        tableau_ = (DoubleMatrix)si.GetValue(TableauName, typeof(DoubleMatrix));
    }

    #region Properties
    public static int DefaultMaxOrder
    {
        get => DEFAULT_MAX_ORDER;
        set => DEFAULT_MAX_ORDER = value;
    }

    public static double DefaultTolerance
    {
        get => DEFAULT_TOLERANCE;
        set => DEFAULT_TOLERANCE = value;
    }

    public int MaximumOrder
    {
        get => maximumOrder_;
        set {
            maximumOrder_ = value;
            tableau_.Resize(maximumOrder_ + 1, maximumOrder_ + 1);
        }
    }

    public double Tolerance
    {
        get => tolerance_;
        set => tolerance_ = value;
    }

    public DoubleMatrix Tableau
    {
        get
        {
            if (order_ < 1) {
                return null;
            }

            // Order order_ fills rows 0 through order_, hence order_ + 1 rows and columns; cells
            // above the diagonal keep the NaN fill.
            Slice range = new Slice(0, order_ + 1);
            return tableau_[range, range];
        }
    }

    public double RombergErrorEstimate => errorEstimate_;

    public int Order => order_;

    public double TrapezoidEstimate => Estimate(0, order_);

    /// <summary>
    /// Column 1 of a Romberg tableau equals Simpson's rule; at order 0 that cell still holds the
    /// NaN fill.
    /// </summary>
    public double SimpsonEstimate => Estimate(1, order_);

    public double RombergEstimate => tableau_[order_, order_];

    public bool ToleranceMet => errorEstimate_ <= tolerance_;

    #endregion

    #region ICloneable Members
    public object Clone() {
        return new RombergIntegrator(tolerance_, maximumOrder_) {
            errorEstimate_ = errorEstimate_, order_ = order_, tableau_ = (DoubleMatrix)tableau_.Clone()
        };
    }
    #endregion

    #region Serializable Members

    public void GetObjectData(SerializationInfo si, StreamingContext ctx) {
        si.AddValue(OrderName, order_);
        si.AddValue(MaximumOrderName, maximumOrder_);
        si.AddValue(ToleranceName, tolerance_);
        si.AddValue(ErrorName, errorEstimate_);
        si.AddValue(TableauName, tableau_, typeof(DoubleMatrix));
    }
    #endregion

    #region IIntegrator Members
    public double Integrate(OneVariableFunction function, double a, double b) {
        // Initialize variables
        NMathFunctions.DoubleUnaryFunction f = function.Function;
        int panelCount = 1;
        double h = b - a;
        double integral;
        // Sets the finest grid: with the default MaximumOrder of 20, the sample vector holds 2^20
        // + 1 = 1,048,577 doubles.
        int maxPanelCount = (int)Math.Pow(2.0, maximumOrder_);
        DoubleVector vals = new DoubleVector(maxPanelCount + 1);
        vals[0] = f.Invoke(a);
        vals[vals.Length - 1] = f.Invoke(b);

        // Create a new tableau
        tableau_ = new DoubleMatrix(maximumOrder_ + 1, maximumOrder_ + 1, double.NaN);

        // Load element (0,0)
        tableau_[0, 0] = 0.5 * h * (vals[0] + vals[vals.Length - 1]);

        // Start the loop w/ an error estimate past any tolerance, zero included,
        // since we have no error estimate for i = 0.  This insures that we do
        // do at least the second sequence of steps.
        errorEstimate_ = double.PositiveInfinity;

        // Loop until desired accuracy achieved
        int i = 0;
        double result = tableau_[0, 0];
        // Halved at the start of every pass, so at level i it is 2^(MaximumOrder - i).
        int sampleStride = maxPanelCount;
        Range range = new Range(0, 1);

        for (; ;) {
            // Because errorEstimate_ starts at +infinity, row 1 is always computed unless
            // MaximumOrder is 0, in which case order_ ends at 0.
            if (errorEstimate_ <= tolerance_ || i == maximumOrder_) {
                break;
            }

            ++i; // Next order
            panelCount *= 2; // Double number of panels
            h /= 2.0; // halve the step size
            sampleStride /= 2;
            // Trapezoidal Rule 

            range.Set(0, Position.End, sampleStride);

            // sampleStride halves on each pass, so with panelCount panels this selects panelCount + 1
            // entries spaced h apart.
            DoubleVector newVals = vals[range];
            // Entries 1 through panelCount are evaluated afresh at every level, including the last
            // one at b.
            for (int j = 1; j <= panelCount; j++) {
                newVals[j] = f.Invoke(a + j * h);
            }

            integral = 0.5 * (newVals[0] + newVals[panelCount]);

            // Interior indices run from 1 to panelCount - 1; at the first level this is the single
            // midpoint.
            range.Set(1, panelCount - 1, 1);
            integral += NMathFunctions.Sum(newVals[range]);

            tableau_[i, 0] = integral * h;

            // Richardson extrapolation (see Conte and deBoor, p. 262)
            double divisor = 4.0;

            for (var j = 1; j <= i; ++j) {
                // Row i, column j: (4^j * T[i,j-1] - T[i-1,j-1]) / (4^j - 1).
                tableau_[i, j] = (divisor * tableau_[i, j - 1] - tableau_[i - 1, j - 1]) / (divisor - 1.0);
                divisor *= 4.0;
            }
            // Extract and store transformation value
            result = tableau_[i, i];

            // Determine error estimate
            double diff1 = Math.Abs(result - tableau_[i - 1, i - 1]);
            double diff2 = Math.Abs(result - tableau_[i, i - 1]);
            // For x^2 on [0,1]: T[0,0] = 0.5. At i = 1, T[1,0] = 0.375 and T[1,1] = (1.5 - 0.5) /
            // 3 = 1/3, with error 1/6. At i = 2, T[2,0] = 0.34375 and both T[2,1] and T[2,2] equal
            // 1/3, so the error is 0 and the loop stops at order 2.
            errorEstimate_ = diff1 > diff2 ? diff1 : diff2;
        }

        order_ = i; // actual order of the Romberg approximation

        return result; // estimate at order i
    }

    /// <summary>
    /// Reads column order of row refinement: column 0 is the trapezoid value, column 1 the Simpson
    /// value.
    /// </summary>
    private double Estimate(int order, int refinement) => tableau_[refinement, order];


    #endregion

}
