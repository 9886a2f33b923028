// Stand-in for Dreamteck Splines (Dreamteck.Splines, not served): own small spline, follower and projector.
using System;
using UnityEngine;

namespace Dreamteck.Splines
{
    [Serializable]
    public struct SplinePoint
    {
        public Vector3 position;

        public SplinePoint(Vector3 position)
        {
            this.position = position;
        }
    }

    // A point on the spline; percent runs 0..1 by distance along it.
    public struct SplineSample
    {
        public Vector3 position;
        public Vector3 forward;
        public Vector3 up;
        public double percent;

        public Quaternion rotation
        {
            get { return Quaternion.LookRotation(forward, up); }
        }
    }

    [Serializable]
    public class TransformModule
    {
        public Vector2 offset;
        public Vector3 rotationOffset;
    }

    // Catmull-Rom curve through the points (world space), kept as a fine polyline.
    public class SplineComputer : MonoBehaviour
    {
        [SerializeField]
        SplinePoint[] points = new SplinePoint[0];
        Vector3[] samples;
        float[] dist;

        public void SetPoints(SplinePoint[] points)
        {
            this.points = points;
            samples = null;
        }

        void Build()
        {
            const int steps = 10;
            int n = points.Length;
            samples = new Vector3[(n - 1) * steps + 1];
            dist = new float[samples.Length];
            for (int i = 0; i < samples.Length; i++)
            {
                int seg = Math.Min(i / steps, n - 2);
                float t = (i - seg * steps) / (float)steps;
                Vector3 p0 = points[Math.Max(seg - 1, 0)].position, p1 = points[seg].position;
                Vector3 p2 = points[seg + 1].position, p3 = points[Math.Min(seg + 2, n - 1)].position;
                samples[i] = 0.5f * (2 * p1 + (p2 - p0) * t + (2 * p0 - 5 * p1 + 4 * p2 - p3) * (t * t) + (3 * p1 - p0 - 3 * p2 + p3) * (t * t * t));
                dist[i] = i == 0 ? 0 : dist[i - 1] + (samples[i] - samples[i - 1]).magnitude;
            }
        }

        float Length
        {
            get
            {
                if (samples == null) Build();
                return dist[dist.Length - 1];
            }
        }

        public SplineSample Evaluate(double percent)
        {
            float d = (float)Math.Max(0, Math.Min(1, percent)) * Length;
            int i = Array.BinarySearch(dist, d);
            i = Math.Max(0, Math.Min(dist.Length - 2, i < 0 ? ~i - 1 : i));
            float seg = dist[i + 1] - dist[i];
            SplineSample s = new SplineSample();
            s.position = Vector3.Lerp(samples[i], samples[i + 1], seg > 0 ? (d - dist[i]) / seg : 0);
            s.forward = (samples[i + 1] - samples[i]).normalized;
            // Up is always world up here, whereas Dreamteck takes it from the spline points'
            // normals, so a sample's rotation has no roll.
            s.up = Vector3.up;
            s.percent = percent;
            return s;
        }

        // The sample nearest to a world point.
        public SplineSample Project(Vector3 point)
        {
            float best = float.MaxValue, bestDist = 0, len = Length;
            for (int i = 0; i + 1 < samples.Length; i++)
            {
                Vector3 a = samples[i], ab = samples[i + 1] - a;
                float t = ab.sqrMagnitude > 0 ? Mathf.Clamp01(Vector3.Dot(point - a, ab) / ab.sqrMagnitude) : 0;
                float sq = (a + ab * t - point).sqrMagnitude;
                if (sq < best)
                {
                    best = sq;
                    bestDist = dist[i] + t * (dist[i + 1] - dist[i]);
                }
            }
            return Evaluate(len > 0 ? bestDist / len : 0);
        }

        public float CalculateLength(double from = 0.0, double to = 1.0, double resolution = 1.0)
        {
            return (float)(to - from) * Length;
        }
    }

    public class SplineUser : MonoBehaviour
    {
        public SplineComputer computer;
        public SplineSample result;

        public float CalculateLength(double from = 0.0, double to = 1.0)
        {
            return computer.CalculateLength(from, to);
        }
    }

    // Rides the spline: followSpeed m/s while autoFollow, pose = spline point + motion offsets.
    public class SplineFollower : SplineUser
    {
        public bool autoFollow = true;
        public float followSpeed = 1f;
        public TransformModule motion = new TransformModule();

        /// <summary>
        /// checkTriggers is ignored because this stub has no triggers, while Dreamteck checks the
        /// spline triggers passed on the way when it is true.
        /// </summary>
        public void SetPercent(double percent, bool checkTriggers = false)
        {
            result.percent = Math.Max(0, Math.Min(1, percent));
            if (computer == null)
            {
                return;
            }
            result = computer.Evaluate(result.percent);
            Quaternion frame = result.rotation;
            transform.position = result.position + frame * new Vector3(motion.offset.x, motion.offset.y, 0);
            transform.rotation = frame * Quaternion.Euler(motion.rotationOffset);
        }

        public void Move(float distance)
        {
            SetPercent(result.percent + distance / computer.CalculateLength());
        }

        void Update()
        {
            if (computer == null)
            {
                return;
            }
            if (autoFollow)
            {
                Move(followSpeed * Time.deltaTime);
            }
            else
            {
                SetPercent(result.percent);
            }
        }
    }

    // Finds, each frame, the spline point nearest to its own transform.
    public class SplineProjector : SplineUser
    {
        void Update()
        {
            if (computer != null)
            {
                result = computer.Project(transform.position);
            }
        }
    }
}
