/*
 * Counts the live cells among the eight cells around (i, j), without wrapping at the edges. Each
 * check tests its bounds before indexing, so border cells read only the neighbours that exist:
 * corner (0, 0) examines three and can return at most 3. Only cells equal to 1 are counted, and i
 * indexes the first dimension while j indexes the second.
 */
namespace GameOfLife
{
    public class NeighborCounter
    {
        public static int GetNumberOfNeighbors(int[,] world, int i, int j)
        {
            var counter = 0;

            if (j + 1 < world.GetLength(1) && world[i, j + 1] == 1)
            {
                counter++;
            }

            if (j - 1 >= 0 && world[i, j - 1] == 1)
            {
                counter++;
            }

            if (i + 1 < world.GetLength(0) && world[i + 1, j] == 1)
            {
                counter++;
            }

            if (i - 1 >= 0 && world[i - 1, j] == 1)
            {
                counter++;
            }

            if (i + 1 < world.GetLength(0) && j + 1 < world.GetLength(1) && world[i + 1, j + 1] == 1)
            {
                counter++;
            }

            if (i - 1 >= 0 && j + 1 < world.GetLength(1) && world[i - 1, j + 1] == 1)
            {
                counter++;
            }

            if (i + 1 < world.GetLength(0) && j - 1 >= 0 && world[i + 1, j - 1] == 1)
            {
                counter++;
            }

            if (i - 1 >= 0 && j - 1 >= 0 && world[i - 1, j - 1] == 1)
            {
                counter++;
            }

            return counter;
        }
    }
}
