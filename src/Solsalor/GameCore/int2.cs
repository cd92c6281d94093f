namespace Solsalor.GameCore
{
    /// <summary>
    /// A board cell position (x to the right, y up from the bottom row); equal by value.
    /// </summary>
    public class int2
    {
        public int x;
        public int y;

        public int2(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// Steps through the four straight sides: |dx| + |dy|.
        /// </summary>
        public int FourSideDistanceTo(int2 other)
        {
            return System.Math.Abs(x - other.x) + System.Math.Abs(y - other.y);
        }

        /// <summary>
        /// Steps through all eight sides: max(|dx|, |dy|).
        /// </summary>
        public int EightSideDistanceTo(int2 other)
        {
            return System.Math.Max(System.Math.Abs(x - other.x), System.Math.Abs(y - other.y));
        }

        public static bool operator ==(int2 a, int2 b)
        {
            return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
        }

        public static bool operator !=(int2 a, int2 b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            int2 other = obj as int2;
            return !ReferenceEquals(other, null) && other.x == x && other.y == y;
        }

        public override int GetHashCode()
        {
            return x * 7919 + y;
        }

        public override string ToString()
        {
            return "(" + x + ", " + y + ")";
        }
    }
}
