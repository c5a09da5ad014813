using System;
using System.Runtime.Serialization;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis
{
  /// <summary>
  /// A class for integrating two-variable functions.
  /// </summary>
  /// <remarks>
  /// <para>
  /// The TwoVariableIntegrator class uses unidimensional integrators to
  /// integrate two dimensional functions.
  /// The <see cref="MultiVariableFunction"/> must accept a
  /// DoubleVector of length two, <c>f(x, y)</c>.  The
  /// class provides the analog of a definite integral for a unidimensional
  /// function.  Given a two-variable <c>f(x, y)</c>, you can integrate
  /// exactly <c>f(x, y)</c> from <c>a &lt;= x &lt;= b</c> and
  /// <c>c &lt;= y &lt;= d</c>.  You can also perform evaluate double inifinite and
  /// semi-infinite improper integrals. 
  /// </para>
  /// <para>
  /// TwoVariableIntegrator objects are serializable.
  /// </para>
  /// <para>
  /// The TwoVariableIntegrator class requires two <see cref="IIntegrator"/> objects.  One to
  /// perform the dx integral and one to perform the dy integral.  For best
  /// performance you should choose different integators for the dx and dy
  /// integrals.  You can specify the integrators explicitly to the constructor.
  /// If you don't, you will be given the default dx and dy Integrators.  Use
  /// <see cref="DefaultDxIntegrator"/> and <see cref="DefaultDyIntegrator"/> to set the
  /// integrators for the default constructor.  The <see cref="DxIntegrator"/> and
  /// <see cref="DyIntegrator"/> properties can be used to inquire about and change the
  /// dx and dy integrators.
  /// </para>
  /// <para>
  /// We recommend that you use the two argument
  /// constructor to explicitly defined your integrators.
  /// </para>
  /// <para>
  /// You can also evaluate double integrals with constant limits, with one general
  /// function limit and one constant limit, and with two general functions
  /// for limits.
  /// </para>
  /// <para>
  /// The TwoVariableIntegrator deals with single-threaded applications only, as it maintains
  /// internal state.
  /// </para>
  /// </remarks>
  /// 
  /// <example>
  /// The following examples are based on the classes provided in NMathAnalysis.  At this time
  /// NMathAnalysis does not have two variable polynomial classes, so the two variable polynomials
  /// used below are defined as TestBivariatePoly().  See the class source in NMath distribution.
  /// <para>
  /// Computing a simple integral.
  /// </para>
  /// <code language="C#">
  /// // create a two-variable function, f(x,y) = 2 x^2 + y^3
  /// TestBivariatePoly poly = new TestBivariatePoly(2.0, 3.0);
  ///
  /// // create an numerical integrator
  /// TwoVariableIntegrator integrator = new TwoVariableIntegrator();
  ///
  /// // integrate the the double integral from 0..2 dx, 0..3 dy
  /// double res = integrator.Integrate( poly, 0.0, 2.0, 0.0, 3.0 );
  /// Console.WriteLine("Integral from 0..2 dx, 0..3 dy = " + res);
  /// </code>
  /// <para>
  /// Semi-infinite integral with general limits functions for y.
  /// </para>
  /// <code language="C#">
  /// TestBivariatePoly poly = new TestBivariatePoly(2.0, 3.0);
  /// DoubleVector c = new DoubleVector(2.0, 2.0);
  /// OneVariableFunction yFunc = new OneVariableFunction(delegate(double x) {
  ///   return poly.Evaluate(c - x) - x;
  /// });
  /// 
  /// TwoVariableIntegrator integrator = new TwoVariableIntegrator();
  /// try {
  ///  double res = integrator.Integrate( poly, 0, Double.PositiveInfinity,
  ///    new OneVariableFunction(delegate(double x) { return -x; }), yFunc );
  ///  Console.WriteLine("Integral = " + res );
  /// } catch (Exception e) {
  ///   Console.WriteLine("\nIntegration failed\n" + e.Message);
  /// }
  /// </code>
  /// <para>
  /// Double inifinte integral.
  /// </para>
  /// <code language="C#">
  /// TestBivariatePoly poly = new TestBivariatePoly(2.0, 3.0);
  ///
  /// TwoVariableIntegrator integrator = new TwoVariableIntegrator();
  /// try {
  ///    double res = integrator.Integrate( poly, Double.NegativeInfinity, Double.PositiveInfinity,
  ///      Double.NegativeInfinity, Double.PositiveInfinity );
  ///    Console.WriteLine("Integral = " + res);
  /// } catch (Exception e) {
  ///   Console.WriteLine("\nIntegration failed\n" + e.Message);
  /// }
  /// </code>
  /// </example>
  /// <seealso cref="IIntegrator"/>
  [Serializable]
  public class TwoVariableIntegrator : ICloneable, ISerializable
  {
    #region Constructors

    /// <summary>
    /// Constructs a TwoVariableIntegrator with default dx and dy Integrators.
    /// </summary>
    /// <remarks>
    /// This constructor uses the default values for the two integrators, which are currently
    /// GaussKronrodIntegrators.
    /// </remarks>
    public TwoVariableIntegrator()
      : this( DEFAULT_DX_INTEGRATOR, DEFAULT_DY_INTEGRATOR ) { }

    /// <summary>
    /// Constructs a TwoVariableIntegrator with a specified Integrator.
    /// </summary>
    /// <param name="integrator">The IIntegrator.</param>
    public TwoVariableIntegrator( IIntegrator integrator )
      : this( integrator, ( (ICloneable) integrator ).Clone() as IIntegrator ) { }

    /// <summary>
    /// Constructs a TwoVariableIntegrator with the specified dx and dy Integrators.
    /// </summary>
    /// <param name="dxIntegrator">The dx IIntegrator.</param>
    /// <param name="dyIntegrator">The dy IIntegrator.</param>
    public TwoVariableIntegrator( IIntegrator dxIntegrator, IIntegrator dyIntegrator )
    {
      // Uses Object.Equals, so this rejects passing the same instance for both roles as well as
      // two integrators whose Equals reports them equal. The dy integrator runs inside every
      // evaluation of the dx integrand, so one stateful integrator serving both levels would have
      // its inner call disturb the outer integration.
      if( Object.Equals( dxIntegrator, dyIntegrator ) )
        throw new InvalidArgumentException( "TwoVariableIntegrator requires separate dx, dy integrators." );
      // The integrators are stored as given, not cloned, so a caller that keeps a reference and
      // changes its settings also changes this object's behaviour.
      dxIntegrator_ = dxIntegrator;
      dyIntegrator_ = dyIntegrator;
      // create one variable function objects to use when performing the integrals
      dx_ = new OneVariableFunction( Dx );
      dy_ = new OneVariableFunction( Dy );

    }

    /// <summary>
    /// Constructs a TwoVariableIntegrator by deserializing.
    /// </summary>
    /// <param name="si">The SerializationInfo.</param>
    /// <param name="ctx">The StreamingContext.</param>
    public TwoVariableIntegrator( SerializationInfo si, StreamingContext ctx ) :
      this( (IIntegrator) si.GetValue( DXIntegratorName, typeof( IIntegrator ) ),
            (IIntegrator) si.GetValue( DYIntegratorName, typeof( IIntegrator ) ) )
    {
    }
    #endregion // Constructors


    #region Public Methods and Properties

    /// <summary>
    /// The current dx integrator.
    /// </summary>
    public IIntegrator DxIntegrator
    {
      get { return dxIntegrator_; }
      set
      {
        // This compares only against the current dy integrator, so the rule that dx and dy must
        // differ holds after each assignment.
        if( Object.Equals( value, dyIntegrator_ ) )
          throw new InvalidArgumentException( "TwoVariableIntegrator requires separate dx, dy integrators." );
        dxIntegrator_ = value;
      }
    }

    /// <summary>
    /// The current dy integrator.
    /// </summary>
    public IIntegrator DyIntegrator
    {
      get { return dyIntegrator_; }
      set
      {
        // Same rule as for DxIntegrator, checked against the current dx integrator.
        if( Object.Equals( value, dxIntegrator_ ) )
          throw new InvalidArgumentException( "TwoVariableIntegrator requires separate dx, dy integrators." );
        dyIntegrator_ = value;
      }
    }

    /// <summary>
    /// The default dx Integrator for the <see cref="TwoVariableIntegrator"/> class. 
    /// </summary>
    public static IIntegrator DefaultDxIntegrator
    {
      get { return DEFAULT_DX_INTEGRATOR; }
      set
      {
        // These defaults are static, so changing them affects every TwoVariableIntegrator made
        // afterwards with the parameterless constructor. Rejecting a value equal to the other
        // default keeps that constructor from ever throwing.
        if( Object.Equals( value, DEFAULT_DY_INTEGRATOR ) )
          throw new InvalidArgumentException( "TwoVariableIntegrator requires separate dx, dy integrators." );
        DEFAULT_DX_INTEGRATOR = value;
      }
    }


    /// <summary>
    /// The default dy Integrator for the <see cref="TwoVariableIntegrator"/> class. 
    /// </summary>
    public static IIntegrator DefaultDyIntegrator
    {
      get { return DEFAULT_DY_INTEGRATOR; }
      set
      {
        if( Object.Equals( value, DEFAULT_DX_INTEGRATOR ) )
          throw new InvalidArgumentException( "TwoVariableIntegrator requires separate dx, dy integrators." );
        DEFAULT_DY_INTEGRATOR = value;
      }
    }
    #endregion // Public Methods and Properties

    #region ICloneable Implementation

    #region Clone()
    /// <summary>
    /// Deep copy.
    /// </summary>
    /// <returns>A new copy of the integrator.</returns>
    public object Clone()
    {
      // Both integrators must implement ICloneable or the cast throws. Cloning each one gives the
      // copy its own integrators, so using the copy does not disturb this instance's integrators.
      return new TwoVariableIntegrator(
        (IIntegrator) ( (ICloneable) dxIntegrator_ ).Clone(),
        (IIntegrator) ( (ICloneable) dyIntegrator_ ).Clone() );
    }
    #endregion // Clone()

    #endregion
    #region Implementation of ISerializable

    /// <summary>
    /// FOR INTERNAL USE ONLY.
    /// </summary>
    /// <param name="si">The serialization info objec.</param>
    /// <param name="ctx">The streaming context.</param>
    public virtual void GetObjectData( SerializationInfo si, StreamingContext ctx )
    {
      // Only the two integrators are written. Limits, the function and xsave_ are per-call state
      // that every Integrate call sets again, so a deserialized object needs none of them.
      si.AddValue( DXIntegratorName, dxIntegrator_ );
      si.AddValue( DYIntegratorName, dyIntegrator_ );
    }

    #endregion // Implementation of ISerializable

    #region Integration Related Methods and Properties

    /// <summary>
    /// Evaluates a double integral over constant limits.
    /// </summary>
    /// <param name="function">The two-variable <see cref="MultiVariableFunction"/>.</param>
    /// <param name="xLower">The lower integration limit for x.</param>
    /// <param name="xUpper">The upper integration limit for x.</param>
    /// <param name="yLower">The lower integration limit for y.</param>
    /// <param name="yUpper">The upper integration limit for y.</param>
    /// <returns>The double integral.</returns>
    public double Integrate( MultiVariableFunction function,
                             double xLower, double xUpper,
                             double yLower, double yUpper )
    {
      // Constant limits are wrapped as functions that ignore x, so all four overloads end in the
      // general function-limit version. For example, limits 0..3 make YLower(x) = 0 and YUpper(x)
      // = 3 for every x.
      yLower_ = yLower;
      yUpper_ = yUpper;
      // These new OneVariableFunction objects replace any limit functions left over from an
      // earlier call, because the four-argument overload reads yLowerFunction_ and yUpperFunction_
      // directly.
      yLowerFunction_ = new OneVariableFunction( YLower );
      yUpperFunction_ = new OneVariableFunction( YUpper );
      return Integrate( function, xLower, xUpper, yLowerFunction_, yUpperFunction_ );
    }

    /// <summary>
    /// Evaluates a double integral.
    /// </summary>
    /// <param name="function">The two-variable <see cref="MultiVariableFunction"/>.</param>
    /// <param name="xLower">The lower integration limit for x.</param>
    /// <param name="xUpper">The upper integration limit for x.</param>
    /// <param name="yLowerFunction">The lower integration limit function for y.</param>
    /// <param name="yUpper">The upper integration limit for y.</param>
    /// <returns>The double  integral.</returns>
    public double Integrate( MultiVariableFunction function,
                             double xLower, double xUpper,
                             OneVariableFunction yLowerFunction, double yUpper )
    {
      // Only the upper limit is constant here. yLower_ is left untouched, because the lower bound
      // comes from the caller's function.
      yUpper_ = yUpper;
      yUpperFunction_ = new OneVariableFunction( YUpper );
      return Integrate( function, xLower, xUpper, yLowerFunction, yUpperFunction_ );
    }

    /// <summary>
    /// Evaluates a double integral.
    /// </summary>
    /// <param name="function">The two-variable <see cref="MultiVariableFunction"/>.</param>
    /// <param name="xLower">The lower integration limit for x.</param>
    /// <param name="xUpper">The upper integration limit for x.</param>
    /// <param name="yLower">The lower integration limit for y.</param>
    /// <param name="yUpperFunction">The upper integration limit for y.</param>
    /// <returns>The double integral.</returns>
    public double Integrate( MultiVariableFunction function,
                             double xLower, double xUpper,
                             double yLower, OneVariableFunction yUpperFunction )
    {
      // Only the lower limit is constant. yUpper_ is not used on this path, because the upper
      // bound comes from the caller's function.
      yLower_ = yLower;
      yLowerFunction_ = new OneVariableFunction( YLower );
      return Integrate( function, xLower, xUpper, yLowerFunction_, yUpperFunction );
    }


    /// <summary>
    /// Evaluates a double integral.
    /// </summary>
    /// <param name="function">The two-variable <see cref="MultiVariableFunction"/>.</param>
    /// <param name="xLower">The lower integration limit for x.</param>
    /// <param name="xUpper">The upper integration limit for x.</param>
    /// <param name="yLowerFunction">The lower integration limit function for y.</param>
    /// <param name="yUpperFunction">The upper integration limit function for y.</param>
    /// <returns>The double integral.</returns>
    public double Integrate( MultiVariableFunction function,
                             double xLower, double xUpper,
                             OneVariableFunction yLowerFunction, OneVariableFunction yUpperFunction )
    {
      // These fields must be set before the dx integration starts, because Dx and Dy read them on
      // every callback. Infinite x limits are passed straight to the dx integrator, so any
      // handling of improper integrals is up to that integrator.
      function_ = function;
      yLowerFunction_ = yLowerFunction;
      yUpperFunction_ = yUpperFunction;
      // Perform the integral in dx
      return dxIntegrator_.Integrate( dx_, xLower, xUpper );
    }



    #endregion // Integration Related Methods and Properties

    #region Private Functions

    /// <summary>
    /// Computes the dy integral for use in the outer dx integral.
    /// </summary>
    private double Dx( double x )
    {
      // xsave_ must be written before the inner integration, because Dy reads it to rebuild the
      // point (x, y). Since Dx sets it anew for each outer sample x, nested or concurrent use of
      // the same instance would mix up x values.
      xsave_ = x;
      // The y limits are evaluated at the current x, which gives integration over regions bounded
      // by curves. For example, with yLower(x) = -x and x = 2, the inner integral starts at y =
      // -2.
      return dyIntegrator_.Integrate( dy_, yLowerFunction_.Evaluate( x ), yUpperFunction_.Evaluate( x ) );
    }

    /// <summary>
    /// This function is the dy function we want to integrate.  In this world 
    /// it is a function of y.
    /// </summary>
    private double Dy( double y )
    {
      // The point is built as (x, y) in that order, so the supplied function must read index 0 as
      // x and index 1 as y.
      return function_.Evaluate( new DoubleVector( xsave_, y ) );
    }

    double YLower( double x )
    {
      return yLower_;
    }

    double YUpper( double x )
    {
      return yUpper_;
    }


    #endregion // Private Functions

    #region Private Fields
    private MultiVariableFunction function_;
    private OneVariableFunction dx_;
    private OneVariableFunction dy_;
    private IIntegrator dxIntegrator_;
    private IIntegrator dyIntegrator_;
    private OneVariableFunction yLowerFunction_;
    private OneVariableFunction yUpperFunction_;
    private double yLower_;
    private double yUpper_;
    private double xsave_;

    private static IIntegrator DEFAULT_DX_INTEGRATOR = new GaussKronrodIntegrator();
    private static IIntegrator DEFAULT_DY_INTEGRATOR = new GaussKronrodIntegrator();

    private const String FunctionName = "Function";
    private const String DXName = "DX";
    private const String DYName = "DY";
    private const String DXIntegratorName = "DXIntegrator";
    private const String DYIntegratorName = "DYIntegrator";
    private const string yLowerFunctionName = "YLowerFunction";
    private const string yLowerName = "YLower";
    private const string yUpperFunctionName = "YUpperFunction";
    private const string yUpperName = "YUpper";

    private const string XSaveName = "XSave";

    #endregion // Private Fields
  }
}
