/*
 * Estimates a derivative by Ridders' extrapolation of central differences. Differentiate fills the
 * upper triangle of a reusable square tableau. Row 0 holds central differences whose step shrinks
 * by DECREASE per column, and each higher row cancels a further error term. The lowest-error entry
 * is kept, and when the tolerance is positive the loop stops early on reaching it or when the
 * diagonal diverges. Order, ErrorEstimate, Tableau and ToleranceMet read the state left by the
 * last call.
 */
using System;
using System.Runtime.Serialization;
namespace CenterSpace.NMath.Core;

[Serializable]
public class RiddersDifferentiator : IDifferentiator {
    #region Data
    /// <summary>
    /// Allocated lazily by Differentiate as MaximumOrder x MaximumOrder, and resized there if
    /// MaximumOrder has changed since.
    /// </summary>
    private DoubleMatrix? tableau_ = null;

    /// <summary>
    /// NaN until the first Differentiate, so ToleranceMet reads false until then, because any
    /// comparison with NaN is false.
    /// </summary>
    private double errorEstimate_ = double.NaN;

    private int order_ = -1;

    private const string OrderName = "Order";
    private const string MaximumOrderName = "MaximumOrder";
    private const string ToleranceName = "Tolerance";
    private const string ErrorName = "Error";
    private const string TableauName = "Tableau";

    private int maximumOrder_;
    private double tolerance_;

    private static readonly double STEP_SIZE = 0.1;

    private static int DEFAULT_MAX_ORDER = 30;
    private static double DEFAULT_TOLERANCE = 1e-08;

    /// <summary>
    /// Each column divides the step by 1.4. The central-difference error falls with the square of
    /// the step, so the extrapolation weights are powers of 1.96.
    /// </summary>
    private static readonly double DECREASE = 1.4;
    private static readonly double DECREASE_SQUARED = DECREASE * DECREASE;
    private static readonly int SAFE = 2;

    #endregion

    #region Ctors

    public RiddersDifferentiator()
        : this(DEFAULT_TOLERANCE) {
    }

    public RiddersDifferentiator(double tolerance)
        : this(tolerance, DEFAULT_MAX_ORDER) {
    }

    public RiddersDifferentiator(int maximumOrder)
        : this(DEFAULT_TOLERANCE, maximumOrder) {
    }

    public RiddersDifferentiator(double tolerance, int maximumOrder) {
        tolerance_ = tolerance;
        maximumOrder_ = maximumOrder;
    }

    #endregion


    public RiddersDifferentiator(SerializationInfo si, StreamingContext ctx) {
        order_ = si.GetInt32(OrderName);
        maximumOrder_ = si.GetInt32(MaximumOrderName);
        tolerance_ = si.GetDouble(ToleranceName);

        errorEstimate_ = si.GetDouble(ErrorName);
        tableau_ = (DoubleMatrix?)si.GetValue(TableauName, typeof(DoubleMatrix));
    }

    #region Properties
    /// <summary>
    /// Changes the default only for instances constructed afterwards; existing instances keep their
    /// own maximumOrder_.
    /// </summary>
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
        set => maximumOrder_ = value;
    }

    public double Tolerance
    {
        get => tolerance_;
        set => tolerance_ = value;
    }

    public DoubleMatrix? Tableau
    {
        get
        {
            if (order_ < 1) {
                return null;
            }

            // Slice(0, order_) means order_ rows and columns, which matches the number of columns
            // the last call filled.
            Slice range = new Slice(0, order_);
            return tableau_?[range, range];
        }
    }

    public int Order => order_;

    public double ErrorEstimate => errorEstimate_;

    public bool ToleranceMet => errorEstimate_ <= tolerance_;

    #endregion

    #region ICloneable Members

    public object Clone() {
        // Copy over members 
        RiddersDifferentiator newDdt = new RiddersDifferentiator(tolerance_) {
            order_ = order_, errorEstimate_ = errorEstimate_, maximumOrder_ = maximumOrder_
        };

        if (tableau_ == null) {
            newDdt.tableau_ = null;
        }
        else {
            newDdt.tableau_ = (DoubleMatrix)tableau_.Clone();
        }
        return newDdt;
    }

    #endregion

    #region IDifferentiator Members

    public double Differentiate(OneVariableFunction f, double x) {
        double error, diagonalChange;

        double step = STEP_SIZE;
        if (tableau_ == null) {
            tableau_ = new DoubleMatrix(maximumOrder_, maximumOrder_);
        }
        else if (tableau_.Rows != maximumOrder_ || tableau_.Cols != maximumOrder_) {
            tableau_.Resize(maximumOrder_, maximumOrder_);
        }

        // The first entry uses a step of 0.1: (f(x + 0.1) - f(x - 0.1)) / 0.2.
        tableau_[0, 0] = (f.Function.Invoke(x + step) - f.Function.Invoke(x - step)) / (2.0 * step);
        double result = tableau_[0, 0];
        // Starts at MaxValue so that the first extrapolated entry always replaces it.
        errorEstimate_ = double.MaxValue;

        for (int i = 1; i < maximumOrder_; ++i) {
            order_ = i + 1;

            step /= DECREASE;
            tableau_[0, i] = (f.Function.Invoke(x + step) -
                              f.Function.Invoke(x - step)) / (2.0 * step);

            // Ridders algorithm
            double divisor = DECREASE_SQUARED;

            for (int j = 1; j <= i; j++) {
                // For j = 1 the weight is 1.96: (T[0,i] * 1.96 - T[0,i-1]) / 0.96; at j = 2 it is
                // 3.8416.
                tableau_[j, i] = (tableau_[j - 1, i] * divisor - tableau_[j - 1, i - 1]) / (divisor - 1.0);
                divisor *= DECREASE_SQUARED;

                // The error of an entry is its larger difference from the two entries it was built
                // from; <= lets a later entry with an equal error win.
                error = Math.Max(Math.Abs(tableau_[j, i] - tableau_[j - 1, i]),
                    Math.Abs(tableau_[j, i] - tableau_[j - 1, i - 1]));

                if (error <= errorEstimate_) {
                    errorEstimate_ = error;
                    result = tableau_[j, i];
                }
            }


            // With a non-positive tolerance there is no early exit, and all MaximumOrder columns
            // are computed.
            if (tolerance_ > 0.0) {
                diagonalChange = (tableau_[i, i] - tableau_[i - 1, i - 1]);

                // A diagonal jump larger than twice the best error so far means the extrapolation
                // is getting worse, so the best result found so far is returned.
                if (Math.Abs(diagonalChange) > SAFE * errorEstimate_ || errorEstimate_ <= tolerance_) {
                    return result;
                }
            }
        }
        return result;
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

}
