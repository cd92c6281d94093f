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

        public override bool Equals(object obj)
        {
            int2 other = obj as int2;
            return other != null && other.x == x && other.y == y;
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
