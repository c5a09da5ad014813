/*
 * Index range whose integer form takes an inclusive end index instead of the element count that
 * Slice uses. Set checks the start, the end and the stride direction, then derives numElements_.
 * The Position-based constructors reuse Slice's setters and leave sentinel values, which
 * Slice.Length resolves against a concrete length.
 */
using System;
using System.Runtime.Serialization;
namespace CenterSpace.NMath.Core;

#pragma warning disable RCS1029 // Comment must start with single space.

[Serializable]
public class Range : Slice {
    //
    // Constructors
    //

    public Range(int start, int end)
        : this(start, end, DEFAULT_STRIDE) {
    }

    public Range(int start, int end, int stride) => this.Set(start, end, stride);

    public Range(int start, Position position) : this(start, position, DEFAULT_STRIDE) {
    }

    public Range(int start, Position position, int stride) => this.Set(start, position, stride);

    public Range(Position position1, Position position2) {
        int stride = DEFAULT_STRIDE;

        // Position.MidPoint to Position.Start needs a stride of -1
        if ((position1 == Position.MidPoint && position2 == Position.Start) ||
            (position1 == Position.End && position2 == Position.MidPoint) ||
            (position1 == Position.End && position2 == Position.Start)) {
            stride = -1;
        }

        this.Set(position1, position2, stride);
    }

    public Range(Position position1, Position position2, int stride) => this.Set(position1, position2, stride);

    public Range(SerializationInfo si, StreamingContext ctx) : base(si, ctx) {
    }

    private Range() {
    }

    /// <summary>
    /// Set(0, Position.End, 1) stores the End marker in both end_ and numElements_; the count
    /// becomes known only when Length is given a length.
    /// </summary>
    public static Range All => new Range(0, Position.End);

    /// <summary>
    /// Builds through the private constructor and copies the fields directly, so the result is a
    /// Range and no validation runs again.
    /// </summary>
    public override object Clone() {
        return new Range {
            start_ = this.start_, end_ = this.end_, numElements_ = this.numElements_, stride_ = this.stride_
        };
    }

    #region Range::Set functions

    public override void Set(int start, int end, int stride) {
        if (start < 0) {
            throw new InvalidArgumentException("Start value of " + start +
                                               " is invalid.  It must be a non-negative integer");
        }

        if (stride == 0) {
            throw new InvalidArgumentException("Stride cannot be zero.");
        }

        if (end < 0) {
            throw new InvalidArgumentException("End value of " + end +
                                               " is invalid.  It must be a non-negative value integer");
        }

        // When start == end, either stride sign passes and the range has one element.
        if ((start < end && stride < 0) || (start > end && stride > 0)) {
            throw new InvalidArgumentException("Start is " + start + " and end is " + end +
                                               ".  This is not valid for a stride of " + stride + ".");
        }

        this.start_ = start;
        this.end_ = end;
        this.stride_ = stride;
        // Integer division truncates, so end_ need not be reached: Range(0, 9, 4) gives (9 - 0) /
        // 4 + 1 = 3 elements, 0, 4 and 8, while end_ stays 9.
        this.numElements_ = (this.end_ - this.start_) / this.stride_ + 1;
    }
    #endregion
}
#pragma warning restore RCS1029 // Comment must start with single space.
#pragma warning restore RCS1003 // Add braces (when expression spans multiple lines).
