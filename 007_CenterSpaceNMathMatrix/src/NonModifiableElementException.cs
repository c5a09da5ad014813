using System;
using System.Runtime.Serialization;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
    /// <summary>
    /// Exception thrown when an assignment is made to a non-modifiable matrix
    /// element.
    /// </summary>
    /// 
    /// <remarks>
    /// <para>
    /// This situation can occur when a user tries to assign a value to a
    /// non-modifiable triangular, symmetric or Hermitian matrix's diagonal
    /// element.
    /// </para>
    /// </remarks>
    /// 
    /// <seealso cref="TriangularMatrix"/>
    /// <seealso cref="SymmetricMatrix"/>
	/// <seealso cref="HermitianMatrix"/>
    public class NonModifiableElementException : NMathException
    {
        /// <summary>
        /// Constructs a NonModifiableElementException object.
        /// </summary>
        public NonModifiableElementException() : base() {}
        
        /// <summary>
        /// Constructs a NonModifiableElementException object with the
        /// specified message.
        /// </summary>
        /// <param name="s">The exception message.</param>
        public NonModifiableElementException( string s ) : base( s ) {}

        /// <summary>
        /// Constructs a NonModifiableElementException object with the
        /// specified message and inner exception.
        /// </summary>
        /// <param name="s">The exception message.</param>
        /// <param name="e">The inner exception.</param>
        public NonModifiableElementException( string s, Exception e ) :
            base( s, e ) {}

        /// <summary>
        /// Constructs a NonModifiableElementException object with the specified
        /// <see cref="SerializationInfo"/> and <see cref="StreamingContext"/>.
        /// </summary>
        /// <param name="info">The serialization information.</param>
        /// <param name="context">
        /// A <see cref="StreamingContext"/> object containing the serialized
        /// stream associated with the <see cref="NonModifiableElementException"/>.
        /// </param>
        protected NonModifiableElementException
            (
            SerializationInfo info,
			StreamingContext context
            ) :
            base( info, context ) {}
    }
}
