// Stand-in for Unity's maths types (UnityEngine.Random), written from Unity's public documentation.
// A private xorshift128 generator, seeded from the clock at first use and reseeded by InitState.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static uint s0;
        private static uint s1;
        private static uint s2;
        private static uint s3;
        private static bool seeded;

        public static void InitState(int seed)
        {
            // Spread the seed over the four state words.
            uint h = (uint)seed;
            s0 = Mix(ref h);
            s1 = Mix(ref h);
            s2 = Mix(ref h);
            s3 = Mix(ref h);
            if ((s0 | s1 | s2 | s3) == 0u)
            {
                s3 = 1u;
            }
            seeded = true;
        }

        // Steps a Weyl sequence and scrambles it (murmur3 finaliser), so nearby seeds give unrelated states.
        private static uint Mix(ref uint h)
        {
            h += 0x9E3779B9u;
            uint z = h;
            z ^= z >> 16;
            z *= 0x85EBCA6Bu;
            z ^= z >> 13;
            z *= 0xC2B2AE35u;
            z ^= z >> 16;
            return z;
        }

        private static uint NextUInt()
        {
            if (!seeded)
            {
                InitState((int)(DateTime.UtcNow.Ticks ^ (DateTime.UtcNow.Ticks >> 32)));
            }
            uint t = s0 ^ (s0 << 11);
            s0 = s1;
            s1 = s2;
            s2 = s3;
            s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
            return s3;
        }

        // Random float in [0, 1], both ends included.
        public static float value
        {
            get { return (NextUInt() & 0x7FFFFFu) / (float)0x7FFFFF; }
        }

        // Random float in [minInclusive, maxInclusive].
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        // Random int in [minInclusive, maxExclusive); returns minInclusive when maxExclusive <= minInclusive.
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive <= minInclusive)
            {
                return minInclusive;
            }
            ulong span = (ulong)((long)maxExclusive - minInclusive);
            return (int)(minInclusive + (long)(NextUInt() % span));
        }

        // Uniformly distributed random rotation.
        public static Quaternion rotation
        {
            get
            {
                double u1 = NextUInt() / 4294967296.0;
                double u2 = NextUInt() / 4294967296.0 * 2.0 * Math.PI;
                double u3 = NextUInt() / 4294967296.0 * 2.0 * Math.PI;
                double a = Math.Sqrt(1.0 - u1);
                double b = Math.Sqrt(u1);
                return new Quaternion(
                    (float)(a * Math.Sin(u2)),
                    (float)(a * Math.Cos(u2)),
                    (float)(b * Math.Sin(u3)),
                    (float)(b * Math.Cos(u3)));
            }
        }
    }
}
