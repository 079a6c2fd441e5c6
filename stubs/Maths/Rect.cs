// Stand-in for Unity's maths types (UnityEngine.Rect), written from Unity's public documentation.
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// An axis-aligned rectangle kept as position plus size, with its min and max edges derived
    /// from those four floats. Setting a min edge changes width or height so the opposite edge
    /// stays put, and Contains counts the min edges as inside and the max edges as outside. Unity's
    /// Overlaps, MinMaxRect, Set and the allowInverse form of Contains are absent here.
    /// </summary>
    public struct Rect : IEquatable<Rect>
    {
        private float m_X;
        private float m_Y;
        private float m_Width;
        private float m_Height;

        public Rect(float x, float y, float width, float height)
        {
            m_X = x;
            m_Y = y;
            m_Width = width;
            m_Height = height;
        }

        public Rect(Vector2 position, Vector2 size)
        {
            m_X = position.x;
            m_Y = position.y;
            m_Width = size.x;
            m_Height = size.y;
        }

        public static Rect zero { get { return new Rect(0f, 0f, 0f, 0f); } }

        public float x { get { return m_X; } set { m_X = value; } }
        public float y { get { return m_Y; } set { m_Y = value; } }
        public float width { get { return m_Width; } set { m_Width = value; } }
        public float height { get { return m_Height; } set { m_Height = value; } }

        public Vector2 position
        {
            get { return new Vector2(m_X, m_Y); }
            set { m_X = value.x; m_Y = value.y; }
        }

        public Vector2 size
        {
            get { return new Vector2(m_Width, m_Height); }
            set { m_Width = value.x; m_Height = value.y; }
        }

        public Vector2 center
        {
            get { return new Vector2(m_X + m_Width / 2f, m_Y + m_Height / 2f); }
            set { m_X = value.x - m_Width / 2f; m_Y = value.y - m_Height / 2f; }
        }

        public Vector2 min
        {
            get { return new Vector2(xMin, yMin); }
            set { xMin = value.x; yMin = value.y; }
        }

        public Vector2 max
        {
            get { return new Vector2(xMax, yMax); }
            set { xMax = value.x; yMax = value.y; }
        }

        // Setting xMin/yMin keeps xMax/yMax where they were (and vice versa).
        public float xMin
        {
            get { return m_X; }
            set { float oldXMax = xMax; m_X = value; m_Width = oldXMax - m_X; }
        }

        public float yMin
        {
            get { return m_Y; }
            set { float oldYMax = yMax; m_Y = value; m_Height = oldYMax - m_Y; }
        }

        public float xMax
        {
            get { return m_Width + m_X; }
            set { m_Width = value - m_X; }
        }

        public float yMax
        {
            get { return m_Height + m_Y; }
            set { m_Height = value - m_Y; }
        }

        public bool Contains(Vector2 point)
        {
            return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
        }

        public bool Contains(Vector3 point)
        {
            return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
        }

        public static bool operator ==(Rect lhs, Rect rhs)
        {
            return lhs.m_X == rhs.m_X && lhs.m_Y == rhs.m_Y && lhs.m_Width == rhs.m_Width && lhs.m_Height == rhs.m_Height;
        }

        public static bool operator !=(Rect lhs, Rect rhs)
        {
            return !(lhs == rhs);
        }

        public bool Equals(Rect other)
        {
            return m_X.Equals(other.m_X) && m_Y.Equals(other.m_Y) && m_Width.Equals(other.m_Width) && m_Height.Equals(other.m_Height);
        }

        public override bool Equals(object other)
        {
            return other is Rect && Equals((Rect)other);
        }

        public override int GetHashCode()
        {
            return m_X.GetHashCode() ^ (m_Width.GetHashCode() << 2) ^ (m_Y.GetHashCode() >> 2) ^ (m_Height.GetHashCode() >> 1);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", m_X, m_Y, m_Width, m_Height);
        }
    }
}
