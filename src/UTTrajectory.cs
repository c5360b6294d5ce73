/*
 * Describes a path made of segments joined end to end and returns the position at a given distance
 * along it or at a fraction of its total length. Each segment stores its own Length and an Offset,
 * which is the summed length of all segments before it. AddLinear keeps Offset and Length in step
 * as segments are appended. LerpByLength clamps the distance to the two ends, binary-searches the
 * Offset ranges for the segment that holds it, and lets that segment interpolate. The ISegment
 * interface lets linear and arc pieces share this lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/** UT Class: UTTrajectory
 * Creates a UTTrajectory that contains a collection of UTTrajectory.ISegments that describe
 * a linear path. Each segment can be another type, e.g. arc or another non-linear type. This is
 * especially useful for camera moves.
 */
public class UTTrajectory
{

    /* Default Constructor - Creates an empty UTTrajectory.
     */
    public UTTrajectory()
    {
        Segments = new List<UTTrajectory.ISegment>();
    }

    /* Constructor - Creates a UTTrajectory based on an array of Points.
     * 
     * param: points - Defines the Points of this UTTrajectory in sequential order.
     */
    public UTTrajectory(IEnumerable<Vector3> points)
    {
        Segments = new List<UTTrajectory.ISegment>();

        // The points are copied into a list once so they can be indexed, and fewer than two points
        // leave the trajectory empty with Length 0.
        List<Vector3> pointList = points.ToList();
        if (pointList.Count > 1)
        {
            // The first pair forms the first segment, and each later point is appended from the
            // previous segment's End, so points A, B, C give the segments A→B and B→C.
            AddLinear(pointList[0], pointList[1]);
            for (int i = 2; i < pointList.Count; i++)
            {
                AddLinear(pointList[i]);
            }
        }
    }

    /* Property: Segments
     * Contains a list of ISegment. Each segment is a part of the UTTrajectory.
     */
    public List<UTTrajectory.ISegment> Segments { get; private set; }

    /* Property: Length
     * Contains the length of the UTTrajectory as a sum of its Segments lengths.
     */
    public float Length { get; private set; }

    /* Method: LerpByLength
     * Returns a Vector3 that is meant to be used as world position. Linear interpolation
     * is applied, so each Vector is on the line between start and end of this UTTrajectory.
     * 
     * param: length - Determines the position on in this UTTrajectory.
     * 
     * return: Vector3 - The position within this UTTrajectory.
     */
    public Vector3 LerpByLength(float length)
    {
        // An empty trajectory has no position to return, so the zero vector stands in.
        if (!Segments.Any())
        {
            return new Vector3();
        }

        // boundary cases
        if (length <= 0)
        {
            // Distances outside 0..Length are clamped to the first Start or the last End, so the
            // search below only ever sees a distance that lies inside some segment's range.
            return Segments.First().Start;
        }
        
        if (length >= Length)
        {
            return Segments.Last().End;
        }

        // find the segment which contains the given length - binary search
        ISegment segment = FindSegmentByLength(0, Segments.Count - 1, length);

        // Null only comes back when no range matches, as for a NaN length, where every comparison
        // is false; the zero vector is then returned.
        if (!ReferenceEquals(segment, null))
        {
            return segment.LerpByLength(length);
        }
       return new Vector3();
    }

    /*
     * Returns the position at the given progress between 0 and 1 along this UTTrajectory.
     */
    public Vector3 Lerp(float progress) 
    {
        // Progress is scaled to a distance, so with Length 12 a progress of 0.5 asks for distance
        // 6; values outside 0..1 are clamped by LerpByLength.
        return LerpByLength(progress * Length);
    }

    /* Method: AddLinear
     * Adds a linear segment to the end of this UTTrajectory. Since segments are connected
     * sequentially, the end of the previous Segment is used as start for the new linear
     * segment.
     * 
     * param: start - The start Point of the segment.
     * param: end - The end Point of the segement.
     */
    public void AddLinear(Vector3 start, Vector3 end)
    {
        ISegment segment = null;

        if (!Segments.Any())
        {
            segment = new LinearSegemnt(start, end);
        }
        else
        {
            // The new Offset is where the previous segment ends along the path. For segment
            // lengths 3, 4 and 5 the Offsets become 0, 3 and 7.
            segment = new LinearSegemnt(start, end, Segments.Last().Offset + Segments.Last().Length);
        }

        Segments.Add(segment);
        // The total Length is a running sum that only AddLinear updates, so segments added
        // straight to the Segments list get neither Offset nor Length.
        Length += segment.Length;
    }

    /* Method: AddLinear
     * Adds a linear segment to the end of this UTTrajectory. Since segments are connected
     * sequentially, the end of the previous Segment is used as start for the new linear
     * segment.
     * 
     * param: end - The end Point of the segement.
     */
    public void AddLinear(Vector3 end)
    {
        if (!Segments.Any())
        {
            // With no previous segment the path starts at the origin.
            AddLinear(new Vector3(), end);
        }
        else
        {
            // The new segment starts where the last one ends, which keeps the path continuous.
            AddLinear(Segments.Last().End, end);
        }
    }

    /* Method: FindSegmentByLength
     * Searches the Segments between startIndex and endIndex for the one that contains the given length.
     * 
     * param: startIndex - The first index to search.
     * param: endIndex - The last index to search.
     * param: length - The length on this UTTrajectory.
     * 
     * return: ISegment - The segment containing the length, or null.
     */
    private ISegment FindSegmentByLength(int startIndex, int endIndex, float length)
    {
        // An empty index range means the distance lies in none of the searched segments.
        if (startIndex > endIndex)
        {
            return null;
        }

        // The bounds are inclusive. Computing the middle as start plus half the gap avoids adding
        // the two indexes.
        int middle = startIndex + (endIndex - startIndex) / 2;
        float segmentStart = Segments[middle].Offset;
        float segmentEnd = segmentStart + Segments[middle].Length;

        // Both ends are inclusive, so a distance on a shared boundary matches whichever segment is
        // probed first. Trace with Offsets 0, 3, 7 and lengths 3, 4, 5, looking for 8: the middle
        // is index 1 covering [3,7], and 8 > 7, so the search goes to 2..2, where [7,12] holds it.
        if (segmentStart <= length && length <= segmentEnd)
        {
            return Segments[middle];
        }

        if (length < segmentStart)
        {
            return FindSegmentByLength(startIndex, middle - 1, length);
        }

        if (segmentEnd < length)
        {
            return FindSegmentByLength(middle + 1, endIndex, length);
        }

        // Only reached when all comparisons fail, as with a NaN length.
        return null;
    }

    /* Class: LinearSegemnt
     * This class represents a part of the UTTrajectory between two waypoints.
     */
    public class LinearSegemnt : ISegment
    {

        /* Constructor
         * Creates a LinearSegmemnt from start to end.
         * 
         * param: start - The start Vector3 of this LinearSegemnt.
         * param: end - The end Vector3 of this LinearSegment.
         */
        public LinearSegemnt(Vector3 start, Vector3 end)
        {
            Start = start;
            End = end;
            // The length is the straight-line distance between the two points.
            Length = (end - start).magnitude;

            Points = new [] { Start, End };
            // Offset 0 marks a segment that starts the path.
            Offset = 0;
        }

        /* Constructor
         * Creates a LinearSegmemnt from start to end.
         * 
         * param: start - The start Vector3 of this LinearSegemnt.
         * param: end - The end Vector3 of this LinearSegment.
         * param: offset - The length offset of the previous segment combined with this one.
         */
        public LinearSegemnt(Vector3 start, Vector3 end, float offset)
        {
            Start = start;
            End = end;
            Length = (end - start).magnitude;

            Points = new [] { Start, End };
            Offset = offset;
        }

        /* Property: Start
         * Start position of this LinearSegment.
         */
        public Vector3 Start { get; private set; }

        /* Property: End
         * End position of this LinearSegment.
         */
        public Vector3 End { get; private set; }

        /* Properties: Points
         * This Array of Vector3s is used to visually represent this LinearSegemnt.
         */
        public Vector3[] Points { get; private set; }

        /* Property: Length
         * The length of this LinearSegement.
         */
        public float Length { get; private set; }

        /* Property: Offset
         * Length as offset of the previous segment combined with this one.
         */
        public float Offset { get; private set; }

        /* Method: LerpByLength
         * Returns a Vector3 that is meant to be used as world position.
         * 
         * param: length - The length of this LinearSegemnt to return the Vector3 position.
         * 
         * return: Vector3 - The position within this LinearSegment at the given length.
         */
        public Vector3 LerpByLength(float length)
        {
            // The trajectory-wide distance is turned into a local fraction. For Offset 7, Length 5
            // and distance 8 that gives (8 − 7) / 5 = 0.2, a point one fifth of the way from Start
            // to End.
            return Vector3.Lerp(Start, End, Length > 0 ? (length - Offset) / Length : 0);
        }

        /* Method: Lerp
         * Returns a position according to linear interpolation within this LinearSegement.
         * 
         * param: progress - The interpolation factor. At 0.5f the halfway Vector3 between start and end is returned.
         * 
         * return: Vecotr3 - The interpolated Vector3 between start and end.
         */
        public Vector3 Lerp(float progress)
        {
            // Unity's Vector3.Lerp clamps progress to 0..1, so values outside that range return
            // Start or End.
            return Vector3.Lerp(Start, End, progress);
        }
    }

    /* Class: ArcSegemnt
     * This class represents an arc segment of the UTTrajectory. Since arcs are used for non-linear
     * camera movements this class is best used in conjunction with an ArcInterpolator.
     */
    public class ArcSegment : ISegment
    {

        /* Constructor
         * Creates an ArcSegement from start to end around center.
         * 
         * param: start - The start Vector3 of this ArcSegement.
         * param: end - The end Vector3 of this ArcSegment.
         * param: center - The center Vector3 of this ArcSegment.
         */
        public ArcSegment(Vector3 center, Vector3 start, Vector3 end)
        {
            Start = start;
            End = end;
            Center = center;
            // Both calculations read Start, End and Center, so those must be assigned first.
            // Length below needs the Radius and Angle they produce.
            CalculateRadius();
            CalculateAngle();

            Length = Angle * Radius;

            Points = new[] { Center, Start, End };
            Offset = 0;
        }
        
        /* Constructor
         * Creates an ArcSegement from start to end around center.
         * 
         * param: start - The start Vector3 of this ArcSegement.
         * param: end - The end Vector3 of this ArcSegment.
         * param: center - The center Vector3 of this ArcSegment.
         * param: offset - The offset of the previous segement combined with this one.
         */
        public ArcSegment(Vector3 center, Vector3 start, Vector3 end, float offset)
        {
            Start = start;
            End = end;
            Center = center;
            CalculateRadius();
            CalculateAngle();
            
            Length = Angle * Radius;
            
            Points = new[] { Center, Start, End };
            Offset = offset;
        }

        /* Property: Center
         * The center Vector3 of this ArcSegment.
         */
        public Vector3 Center { get; private set; }

        /* Property: Radius
         * The radius of this ArcSegment, the distance from center to start.
         */
        public float Radius { get; private set; }

        /* Property: Angle
         * The angle this ArcSegment moves on the arc from start to end.
         */
        public float Angle { get; private set; }

        /* Property: Start
         * Start position of this ArcSegment.
         */
        public Vector3 Start { get; private set; }

        /* Property: End
         * End position of this ArcSegment.
         */
        public Vector3 End { get; private set; }

        /* Property: Points
         * This Array of Vector3s is used to visually represent this LinearSegemnt.
         */
        public Vector3[] Points { get; private set; }

        /* Property: Length
         * The length of this LinearSegement.
         */
        public float Length { get; private set; }

        /* Property: Offset
         * Length as offset of the previous segment combined with this one.
         */
        public float Offset { get; private set; }
        
        private void CalculateRadius()
        {
            Radius = (Start - Center).magnitude;
        }

        private void CalculateAngle()
        {
            float opposite = (End - Start).magnitude;
            float hypotenuse = (End - Center).magnitude;
            float adjecent = (Start - Center).magnitude;

            // The law of cosines gives the angle at Center between the two radii, in radians from
            // Math.Acos. For Center at the origin, Start (1,0,0) and End (0,1,0): the sides are 1,
            // 1 and √2, so the cosine is (1 + 1 − 2) / 2 = 0 and the angle is π/2.
            Angle = (float) Math.Acos((Math.Pow(hypotenuse, 2) + Math.Pow(adjecent, 2) - Math.Pow(opposite, 2)) / (2 * hypotenuse * adjecent));
        }

        /* Method: LerpByLength
         * Returns a Vector3 that is meant to be used as world position.
         * 
         * param: length - The length of this ArcSegemnt to return the Vector3 position.
         * 
         * return: Vector3 - The position within this ArcSegment at the given length.
         */
        public Vector3 LerpByLength(float length)
        {
            float alpha = (length - Offset) / Length * Angle;
            Vector3 x = (Start - Center) * (float) (Math.Sin(Angle - alpha) / Math.Sin(Angle));
            Vector3 y = (End - Center) * (float) (Math.Sin(alpha) / Math.Sin(Angle));

            return Center + x + y;
        }
        
        /* Method: Lerp
         * Returns a position according to linear interpolation within this ArcSegment.
         * 
         * param: progress - The interpolation factor. At 0.5f the halfway Vector3 between start and end is returned.
         * 
         * return: Vecotr3 - The interpolated Vector3 between start and end.
         */
        public Vector3 Lerp(float progress)
        {
            // Angle is in radians, so progress 0.5 of a quarter arc gives alpha π/4.
            float alpha = progress * Angle;
            Vector3 x = (Start - Center) * (float) (Math.Sin(Angle - alpha) / Math.Sin(Angle));
            Vector3 y = (End - Center) * (float) (Math.Sin(alpha) / Math.Sin(Angle));
            
            return Center + x + y;
        }
    }

    /// <summary>
    /// UTTrajectory relies on each segment covering the distance range from Offset to Offset +
    /// Length. LerpByLength takes a distance along the whole trajectory, not one local to the
    /// segment.
    /// </summary>
    public interface ISegment
    {

        /* Property: Start
         * Start position of this ISegment.
         */
        Vector3 Start { get; }

        /* Property: End
         * End position of this ISegment.
         */
        Vector3 End { get; }

        /* Properties: Points
         * This Array of Vector3s is used to visually represent this LinearSegemnt.
         */
        Vector3[] Points { get; }

        /* Property: Length
         * The length of this LinearSegement.
         */
        float Length { get; }

        /* Property: Offset
         * Length as offset of the previous segment combined with this one.
         */
        float Offset { get; }

        /* Method: LerpByLength
         * Returns a Vector3 that is meant to be used as world position.
         * 
         * param: length - The length of this LinearSegemnt to return the Vector3 position.
         * 
         * return: Vector3 - The position within this ISegment at the given length.
         */
        Vector3 LerpByLength(float length);

        /* Method: Lerp
         * Returns a position according to linear interpolation within this ISegment.
         * 
         * param: progress - The interpolation factor. At 0.5f the halfway Vector3 between start and end is returned.
         * 
         * return: Vecotr3 - The interpolated Vector3 between start and end.
         */
        Vector3 Lerp(float progress);
    }
}
