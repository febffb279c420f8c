namespace SecretIO
{
    /// <summary>
    /// X is the row and Y the column of a grid cell.
    /// </summary>
    public struct GridPosition
    {
        private int x;
        private int y;

        public GridPosition(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public int X { get { return x; } }
        public int Y { get { return y; } }

        public static GridPosition operator +(GridPosition a, GridPosition b)
        {
            return new GridPosition(a.x + b.x, a.y + b.y);
        }
    }
}
