using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Seldevik.Geometries
{
    public static class PointsToBezier
    {
        /// <summary>
        /// fit the points with bezier segments
        /// </summary>
        /// <param name="samples">the sample array to fit</param>
        /// <param name="smoothness">0-1, 0 maches the points, 1 is as smooth as possible</param>
        /// <param name="precision">fitting precision (smaller numer is higher precision)</param>
        public static Bezier[] BezierApproximation(Point[] samples, int smoothness, double precision)
        {
            List<Bezier> beziersList = new List<Bezier>();
            int lastSampleIndex = samples.Length - 1;
            int startSampleIndex = 0;

            // Each pass emits one segment, and its end becomes the next start, so consecutive
            // segments share a peg. A single-point input gives one segment with P0 equal to P3.
            while (true)
            {
                int endSampleIndex = startSampleIndex + 1;

                if (endSampleIndex > lastSampleIndex)
                {
                    endSampleIndex = lastSampleIndex;
                }

                double error = 0;

                Bezier newBez = new Bezier();
                // Grows the segment one sample at a time, rebuilding the same Bezier object in
                // place, until the measured error reaches precision or the samples run out.
                do
                {
                    // automatically get the tangents
                    CreateBezier(samples, startSampleIndex, endSampleIndex, newBez, smoothness / (double)3);
                    error = GetError(samples, startSampleIndex, endSampleIndex, newBez);
                    ++endSampleIndex;
                }
                while (endSampleIndex <= lastSampleIndex && error < precision);

                // Undoes the last increment, so the end is the last index that was measured. If that
                // sample's error ended the loop, the end steps back to the previous sample.
                --endSampleIndex;
                if (error >= precision && endSampleIndex - startSampleIndex > 1)
                {
                    --endSampleIndex;
                }

                // Rebuilds the segment for the final end index before it is stored, because newBez
                // is handed over to the list here.
                CreateBezier(samples, startSampleIndex, endSampleIndex, newBez, smoothness / (double)3);
                beziersList.Add(newBez);

                startSampleIndex = endSampleIndex;

                if (endSampleIndex == lastSampleIndex)
                {
                    break;
                }
            }

            return beziersList.ToArray();
        }

        /// <summary>
        /// create Bezier constructs the bezier
        /// </summary>
        /// <param name="sampleA">sample array A</param>
        /// <param name="startSampleIndex">first sample index</param>
        /// <param name="endSampleIndex">last sample index</param>
        /// <param name="bezObj">Bezier object used to build the curve segment</param>
        /// <param name="fDist">fit to peg factor</param>
        private static void CreateBezier(Point[] sampleA, int startSampleIndex, int endSampleIndex, Bezier bezObj, double fDist)
        {
            if (startSampleIndex >= 0 && startSampleIndex < sampleA.Length)
            {
                // set the first Peg
                bezObj.P0 = sampleA[startSampleIndex];
            }

            if (endSampleIndex >= 0 && endSampleIndex < sampleA.Length)
            {
                // set the second Peg
                bezObj.P3 = sampleA[endSampleIndex];
            }

            // Chord length between the two pegs. The control handles are placed at chord * fDist
            // along the end tangents, so a chord of 9 with fDist 1/3 puts P1 and P2 3 units from
            // their pegs.
            double distBetweenP0P3 = Math.Sqrt(Math.Pow(bezObj.P3.X - bezObj.P0.X, 2) + Math.Pow(bezObj.P3.Y - bezObj.P0.Y, 2));

            Vector tP0 = GetTangent(sampleA, startSampleIndex);
            Vector tP3 = GetTangent(sampleA, endSampleIndex);

            // set the first control handle
            bezObj.P1 = bezObj.P0 + (distBetweenP0P3 * fDist) * tP0;
            // set the second control handle
            bezObj.P2 = bezObj.P3 - (distBetweenP0P3 * fDist) * tP3;
        }

        private static Vector GetTangent(Point[] sampleA, int index)
        {
            // Central difference over the neighbours. Near the ends the missing neighbours come
            // from GetPoint's reflection, so the first and last samples still get a direction.
            Vector vDir = GetPoint(sampleA, index + 1, true) - GetPoint(sampleA, index - 1, true);
            vDir.Normalize();

            Vector vDir2 = GetPoint(sampleA, index + 2, true) - GetPoint(sampleA, index - 2, true);
            vDir2.Normalize();

            // Blends the near and wide differences at 54% and 46%. The blend is not renormalised,
            // so its length is at most 1 and shrinks when the two directions disagree.
            return new Vector((vDir.X * 0.54) + (vDir2.X * 0.46), (vDir.Y * 0.54) + (vDir2.Y * 0.46));
        }

        private static Point GetPoint(Point[] sampleA, int ptIndex, bool bLoop)
        {
            int temp_ind = ptIndex;

            if (ptIndex >= 0 && ptIndex < sampleA.Length)
            {
                return sampleA[ptIndex];
            }

            if (bLoop)
            {
                // A negative index -k is mirrored through the first sample as 2*P[0] - P[k].
                if (ptIndex < 0)
                {
                    temp_ind = -ptIndex;

                    if (temp_ind >= 0 && temp_ind < sampleA.Length)
                    {
                        double firstX = sampleA[0].X;
                        double firstY = sampleA[0].Y;

                        return new Point(firstX + firstX - sampleA[temp_ind].X, firstY + firstY - sampleA[temp_ind].Y);
                    }
                }
                else
                {
                    // An index past the end is mirrored through the last sample. With 5 samples,
                    // index 6 gives 2*P[4] - P[2].
                    temp_ind = (2 * sampleA.Length) - ptIndex - 2;
                }

                if (temp_ind >= 0 && temp_ind < sampleA.Length)
                {
                    double lastX = sampleA[sampleA.Length - 1].X;
                    double lastY = sampleA[sampleA.Length - 1].Y;

                    return new Point(lastX + lastX - sampleA[temp_ind].X, lastY + lastY - sampleA[temp_ind].Y);
                }
            }

            // Reached when bLoop is false or the reflected index still falls outside the array.
            return new Point(0, 0);
        }

        /// <summary>
        /// GetError computes the error in the bezier
        /// </summary>
        /// <param name="sampleA">sample array</param>
        /// <param name="startSampleIndex">start sample index</param>
        /// <param name="endSampleIndex">last sample index</param>
        /// <param name="bezObj">Bezier to measure</param>
        /// <returns>the maximum error measured</returns>
        private static double GetError(Point[] sampleA, int startSampleIndex, int endSampleIndex, Bezier bezObj)
        {
            double maxError = 0;

            // With no interior sample between the pegs, the curve meets both samples exactly, so
            // the error is 0.
            if (endSampleIndex - startSampleIndex < 2)
            {
                return maxError;
            }

            for (int count = startSampleIndex + 1; count < endSampleIndex; count++)
            {
                if (count < 0 || count >= sampleA.Length)
                {
                    return maxError;
                }

                // The starting parameter is spread evenly by index. For start 2 and end 6, sample
                // 3 starts at t = 0.25.
                double t = (count - startSampleIndex) / (double)(endSampleIndex - startSampleIndex);

                Point sample = GetPoint(sampleA, count, false);
                // The sample's own tangent is the projection direction. The error is therefore
                // measured from the sample to where the curve crosses the line through the sample
                // perpendicular to that tangent.
                Vector tangent = GetPoint(sampleA, count + 1, true) - GetPoint(sampleA, count - 1, true);
                double length = tangent.Length;

                double error;

                if (length != 0)
                {
                    error = ErrorDist(bezObj, tangent.X / length, tangent.Y / length, sample.X, sample.Y, t);
                }
                else
                {
                    // A zero tangent is passed unnormalised, which avoids dividing by zero.
                    error = ErrorDist(bezObj, tangent.X, tangent.Y, sample.X, sample.Y, t);
                }

                if (error > maxError)
                {
                    maxError = error;
                }
            }

            return maxError;
        }

        /// <summary>
        /// using Newton's method, find the time on the curve whose projection onto the given
        /// direction matches the projection of the given point, and measure the distance to it
        /// </summary>
        /// <param name="bezObj">Bezier</param>
        /// <param name="dirX">x of the projection direction</param>
        /// <param name="dirY">y of the projection direction</param>
        /// <param name="pointX">x of the sample point</param>
        /// <param name="pointY">y of the sample point</param>
        /// <param name="t">starting time on the curve</param>
        /// <returns>distance between the sample point and the curve point found</returns>
        private static double ErrorDist(Bezier bezObj, double dirX, double dirY, double pointX, double pointY, double t)
        {
            double offset = -(dirX * pointX + dirY * pointY);

            Point P0 = bezObj.P0;
            Point P1 = bezObj.P1;
            Point P2 = bezObj.P2;
            Point P3 = bezObj.P3;

            // polynomial coeffs for point calc
            double ax = P0.X * -1.0 + P1.X * 3.0 + P2.X * -3.0 + P3.X * 1.0;
            double ay = P0.Y * -1.0 + P1.Y * 3.0 + P2.Y * -3.0 + P3.Y * 1.0;

            double cx = P0.X * 3.0 + P1.X * -6.0 + P2.X * 3.0;
            double cy = P0.Y * 3.0 + P1.Y * -6.0 + P2.Y * 3.0;

            double dx = P0.X * -3.0 + P1.X * 3.0;
            double dy = P0.Y * -3.0 + P1.Y * 3.0;

            double ex = P0.X * 1.0;
            double ey = P0.Y * 1.0;

            // coefficients of the projection onto the direction
            double cdx = dirX * ax + dirY * ay;
            double ddx = dirX * cx + dirY * cy;
            double edx = dirX * dx + dirY * dy;
            // The offset makes f zero where the curve point projects onto the direction at the
            // same place as the sample.
            double fdx = dirX * ex + dirY * ey + offset;

            // coefficients of its derivative
            double cdt = 3.0 * cdx;
            double ddt = 2.0 * ddx;
            double edt = edx;

            double startT = t;
            int iterations = 0;
            double t2 = 0;
            double t3 = 0;

            double f = cdx * t * t * t + ddx * t * t + edx * t + fdx;
            double df = cdt * t * t + ddt * t + edt;

            do
            {
                iterations++;

                // A zero derivative leaves t unchanged for that iteration. The loop then ends only
                // through the iteration limit.
                if (df != 0)
                {
                    t -= f / df;

                    t3 = t * t * t;
                    t2 = t * t;
                    f = cdx * t3 + ddx * t2 + edx * t + fdx;
                    df = cdt * t2 + ddt * t + edt;
                }
            }
            while (!(Math.Abs(f) <= 0.005) && iterations <= 10);

            // If Newton did not converge, the distance is taken at the index-based starting t
            // instead.
            if (Math.Abs(f) > 0.005)
            {
                t = startT;
                t2 = t * t;
                t3 = t2 * t;
            }

            double diffX = ax * t3 + cx * t2 + dx * t + ex - pointX;
            double diffY = ay * t3 + cy * t2 + dy * t + ey - pointY;

            return Math.Sqrt((diffX * diffX) + (diffY * diffY));
        }
    }
}
