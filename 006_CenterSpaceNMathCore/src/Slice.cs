/*
 * Describes a set of indices by a start, a stride, and either an element count or an end. Start
 * and end may hold the negative Position markers instead of indices, and numElements_ then holds a
 * negative marker too. Begin and Length turn such a slice into a concrete first index and count
 * once the length of the indexed object is known. The Set overloads check their inputs, store the
 * markers and compute a count where one is already fixed; Range reuses them with an inclusive end
 * instead of a count.
 */
using System;
using System.Runtime.Serialization;
namespace CenterSpace.NMath.Core;
#pragma warning disable RCS1003 // Add braces (when expression spans multiple lines).

/// <summary>
/// This class provides a range of indices.
/// </summary>
[Serializable]
public class Slice : ICloneable, ISerializable {
    /// <summary>
    /// start_ and end_ hold indices or Position values (End -1, MidPoint -2); numElements_ holds a
    /// count or a negative marker left for Length to resolve.
    /// </summary>
    protected int start_ = 0;
    protected int numElements_ = -1;
    protected int stride_ = DEFAULT_STRIDE;
    protected int end_ = 0;

    private const string StartName = "Start";
    private const string EndName = "End";
    private const string StrideName = "Stride";
    private const string ElementsName = "Elements";

    //
    // Constructors
    //
    public Slice(int start, int numElements)
        : this(start, numElements, DEFAULT_STRIDE) {
    }

    /// <summary>
    /// Default stride for constructors that take none, both in Slice and in Range.
    /// </summary>
    protected static int DEFAULT_STRIDE = 1;

    public Slice(int start, int numElements, int stride) => this.Set(start, numElements, stride);

    /// <summary>
    /// Fields are taken as stored, without the checks that the Set methods apply.
    /// </summary>
    public Slice(SerializationInfo si, StreamingContext ctx) {
        this.start_ = si.GetInt32(StartName);
        this.end_ = si.GetInt32(EndName);
        this.numElements_ = si.GetInt32(ElementsName);
        this.stride_ = si.GetInt32(StrideName);
    }

    protected Slice() {
    }

    //
    // Accessors
    //

    public int Start => this.start_;

    public int End => this.end_;

    public int NumElements => this.numElements_;

    public int Stride => this.stride_;

    #region Predefined Slices

    // predefined range representing everything
    public static Slice All
    {
        // Returns a new instance on each access; for len >= 1, Length(len) gives (len - 1) / 1 + 1
        // = len, so it spans every index.
        get
        {
            return new Slice {
                start_ = 0, end_ = (int)Position.End, numElements_ = -1, stride_ = 1
            };
        }
    }

    #endregion

    // Note Clone return's a slice, not a range.  Range must override Clone
    public virtual object Clone() => new Slice {
        start_ = this.start_, end_ = this.end_, numElements_ = this.numElements_, stride_ = this.stride_
    };

    // Serialization

    public virtual void GetObjectData(SerializationInfo si, StreamingContext ctx) {
        si.AddValue(StartName, this.start_);
        si.AddValue(EndName, this.end_);
        si.AddValue(ElementsName, this.numElements_);
        si.AddValue(StrideName, this.stride_);
    }

    // Public Helper methods

    public virtual int Length(int len) {
        // A non-positive length cannot resolve anything, so the stored count is returned as is,
        // possibly a negative marker.
        if (len <= 0) {
            return this.numElements_;
        }

        // The result stays -1 where no branch matches, such as a midpoint range whose stride
        // points away from its end.
        int length = -1;
        switch (this.start_) {
            case 0:
                switch (this.end_) {
                    case 0:
                        length = 1;
                        break;
                    case (int)Position.MidPoint:
                        // The midpoint index is (len + 1) / 2 - 1: len 7 gives 3, so 0 to MidPoint
                        // with stride 1 has 4 elements; len 4 gives a midpoint of 1.
                        length = ((len + 1) / 2 - 1) / this.stride_ + 1;
                        break;
                    case (int)Position.End:
                        // Slice.All-style start and end with len 7 and stride 2: 6 / 2 + 1 = 4
                        // elements, 0, 2, 4 and 6.
                        length = (len - 1) / this.stride_ + 1;
                        break;
                    default:
                        length = this.numElements_;
                        break;
                }

                break;
            case (int)Position.MidPoint:
                switch (this.end_) {
                    case 0: // midpoint -> 0
                        // The stride is negative here, so negating it gives a positive divisor:
                        // len 7 with stride -1 gives 3 + 1 = 4.
                        length = ((len + 1) / 2 - 1) / -this.stride_ + 1;
                        break;
                    case (int)Position.MidPoint: // midpoint -> midpoint
                        length = 1;
                        break;
                    case (int)Position.End: // case: end
                        // len 7 with stride 1 gives (7 - 4) / 1 + 1 = 4 elements, indices 3 to 6.
                        length = (len - (len + 1) / 2) / this.stride_ + 1;
                        break;
                    default: { // case: between midpoint and end position
                        int mid = (len + 1) / 2 - 1;
                        // Counted only when end_ lies on the side of the midpoint that the stride
                        // moves toward.
                        if ((this.stride_ > 0 && this.end_ >= mid) || (this.stride_ < 0 && this.end_ <= mid)) {
                            length = (this.end_ - mid) / this.stride_ + 1;
                        }
                        break;
                    }
                }

                break;
            case (int)Position.End:
                switch (this.end_) {
                    case 0: // end -> 0
                        // len 7 with stride -1 runs from 6 down to 0: 6 / 1 + 1 = 7.
                        length = (len - 1) / -this.stride_ + 1;
                        break;
                    case (int)Position.MidPoint: // end -> midpoint
                        length = (len - (len + 1) / 2) / -this.stride_ + 1;
                        break;
                    case (int)Position.End: // end -> end
                        length = 1;
                        break;
                    default:
                        // Descends from len - 1 to end_: len 7, end_ 2 and stride -2 give 4 / 2 +
                        // 1 = 3 elements, 6, 4 and 2. A positive stride gives only the last index.
                        if (this.stride_ < 0) {
                            length = (len - 1 - this.end_) / -this.stride_ + 1;
                        }
                        else {
                            length = 1;
                        }

                        break;
                }

                break;
            default:
                switch (this.end_) {
                    case 0: // start -> 0
                        // A start of 0 is handled above, so start_ here is a positive index
                        // running down to 0, and the stored count is used.
                        length = this.numElements_;
                        break;
                    case (int)Position.MidPoint: { // start -> midpoint
                        int mid = (len + 1) / 2 - 1;
                        if ((this.stride_ > 0 && mid >= this.start_) || (this.stride_ < 0 && mid <= this.start_)) {
                            length = (mid - this.start_) / this.stride_ + 1;
                        }
                        break;
                    }
                    case (int)Position.End: // start -> end
                        // Ascending case: len 10, start 3 and stride 3 give 6 / 3 + 1 = 3
                        // elements, 3, 6 and 9. When start_ is not below len, the result stays -1.
                        if (this.stride_ >= 0)
                        {
                            if (len > this.start_)
                            {
                                length = (len - this.start_ - 1) / this.stride_ + 1;
                            }
                        }
                        else {
                            // Descends from start_ down to index 0.
                            length = this.start_ / -this.stride_ + 1;
                        }

                        break;
                    default:
                        length = this.numElements_;
                        break;
                }

                break;
        }

        return length;
    }

    /// <summary>
    /// Resolves a stored start to an index for the given length: MidPoint gives (len + 1) / 2 - 1,
    /// End gives len - 1, and a real index is returned unchanged.
    /// </summary>
    public virtual int Begin(int len) {
        int start = this.start_;
        switch (this.start_) {
            case 0:
                start = 0;
                break;
            case (int)Position.MidPoint:
                start = (len + 1) / 2 - 1;
                break;
            case (int)Position.End:
                start = len - 1;
                break;
        }

        return start;
    }

    #region Setters

    /// <summary>Set the start position, number of elements, and stride of this slice.</summary>
    public virtual void Set(int start, int numElements, int stride) {
        if (start < 0) {
            throw new InvalidArgumentException("Start value of " + start +
                                               " is invalid.  It must be a non-negative integer");
        }

        if (numElements <= 0) {
            throw new InvalidArgumentException("Number of elements was " + numElements +
                                               ".  It must be a positive number");
        }

        if (stride == 0) {
            throw new InvalidArgumentException("Stride cannot be zero.");
        }

        // Last index reached: Set(5, 3, -2) ends at 1 (5, 3, 1), while Set(1, 3, -2) would end at
        // -3 and throws below.
        int end = start + (numElements - 1) * stride;

        if (end < 0) {
            throw new InvalidArgumentException("Start of " + start + ", numElements of " + numElements +
                                               " and stride of " + stride + " would result in a negative ending point.");
        }

        this.start_ = start;
        this.numElements_ = numElements;
        this.stride_ = stride;
        this.end_ = end;
    }

    /// <summary>Set the slice to start at a particular point, end where the
    /// last element is accessed with the position enum passed in, and use the given stride.</summary>
    public void Set(int start, Position position, int stride) {
        if (start < 0) {
            throw new InvalidArgumentException("Start value of " + start +
                                               " is invalid.  It must be a non-negative integer");
        }

        if (stride == 0) {
            throw new InvalidArgumentException("Stride cannot be zero.");
        }

        // With Start as the end, the slice counts down to 0: start 6 with stride -2 gives -6 / -2
        // + 1 = 4 elements; start 0 with a positive stride gives 1.
        if (position == Position.Start) {
            if (stride > 0 && start > 0) {
                throw new InvalidArgumentException("Stride of " + stride +
                                                   " is invalid.  Start is greater than end so stride must be negative.");
            }

            this.end_ = (int)position;
            this.numElements_ = -start / stride + 1;
        }
        else if (position == Position.MidPoint) {
            // No direction check is made for MidPoint; the count is left as the marker for Length.
            this.end_ = (int)Position.MidPoint;
            this.numElements_ = this.end_;
        }
        else {
            // Every Position other than Start and MidPoint is handled as End.
            if (stride < 0) {
                throw new InvalidArgumentException("Stride of " + stride +
                                                   " is invalid.  Start is less than end so stride must be positive.");
            }

            this.end_ = (int)Position.End;
            this.numElements_ = this.end_;
        }

        this.start_ = start;
        this.stride_ = stride;
    }

    /// <summary>Set the slice to end at a particular point, start where the
    /// first element is accessed with the position enum passed in, and use the given stride.</summary>
    public void Set(Position position, int end, int stride) {
        if (end < 0) {
            throw new InvalidArgumentException("End value of " + end +
                                               " is invalid.  It must be a non-negative integer");
        }

        if (stride == 0) {
            throw new InvalidArgumentException("Stride cannot be zero.");
        }

        // For a Slice, end 6 with stride 2 gives 6 / 2 + 1 = 4 elements, 0 to 6.
        if (position == Position.Start) {
            // don't bother set numelements - function will do it
            // A Range's Set takes the end index itself, a Slice's the element count.
            this.Set(0, this is Range ? end : end / stride + 1, stride);
        }
        else if (position == Position.MidPoint) {
            // A MidPoint start has no direction check; Length decides the count later.
            this.start_ = (int)Position.MidPoint;
            this.end_ = end;
            this.numElements_ = this.start_;
        }
        else {
            // Counting down from the last index needs a negative stride.
            if (stride > 0) {
                throw new InvalidArgumentException("Stride of " + stride + " is invalid.  Must be negative.");
            }

            this.start_ = (int)Position.End;
            this.end_ = end;
            this.numElements_ = this.start_;
        }

        this.stride_ = stride;
    }

    /// <summary>Set the slice to start where the
    /// first element is accessed with the position enum passed in, end
    /// where the last element is accessed with the position enum, and use the given stride.</summary>
    public void Set(Position position1, Position position2, int stride) {
        if (stride == 0) {
            throw new InvalidArgumentException("Stride cannot be zero.");
        }

        // Every pair of the three named positions has a branch; a Start first position reuses the
        // integer-start Set with start 0.
        if (position1 == Position.Start) {
            this.Set(0, position2, stride);
        }
        else if (position1 == Position.End && position2 == Position.End) {
            this.start_ = (int)Position.End;
            this.end_ = (int)Position.End;
        }
        else if (position1 == Position.MidPoint && position2 == Position.End) {
            if (stride < 0) {
                throw new InvalidArgumentException("Stride of " + stride +
                                                   " is invalid for a range from start to end.");
            }

            this.start_ = (int)Position.MidPoint;
            this.end_ = (int)Position.End;
        }
        else if (position1 == Position.End && position2 == Position.MidPoint) {
            if (stride > 0) {
                throw new InvalidArgumentException("Stride of " + stride +
                                                   " is invalid for a range from end to middle.");
            }

            this.start_ = (int)Position.End;
            this.end_ = (int)Position.MidPoint;
        }
        else if (position1 == Position.MidPoint && position2 == Position.MidPoint) {
            this.start_ = (int)Position.MidPoint;
            this.end_ = (int)Position.MidPoint;
        }
        else if (position1 == Position.End && position2 == Position.Start) {
            if (stride > 0) {
                throw new InvalidArgumentException("Stride of " + stride + " is invalid for a range from end to start.");
            }

            this.start_ = (int)Position.End;
            this.end_ = (int)Position.Start;
        }
        else if (position1 == Position.MidPoint && position2 == Position.Start) {
            if (stride > 0) {
                throw new InvalidArgumentException("Stride of " + stride +
                                                   " is invalid for a range from middle to start.");
            }

            this.start_ = (int)Position.MidPoint;
            this.end_ = (int)Position.Start;
        }

        this.stride_ = stride;
        // Applies to every branch, so even the Start branch ends with the End marker as its count,
        // replacing the count its delegated Set computed; Length recomputes it.
        this.numElements_ = (int)Position.End;
    }
    #endregion
}
