/*
 * Computes one generation of the Maze rule. As in Conway, a dead cell is born with exactly three
 * live neighbours, but a live cell survives with any count from one to five. Counts come from a
 * cloned snapshot, so writes made during the scan do not affect later cells.
 */
namespace GameOfLife
{
    public class MazeRule : Rule
    {
        public void UpdateState(WorldManager worldManager)
        {
            var tmpWorld = (int[,]) worldManager.world.Clone();

            for (var i = 0; i < tmpWorld.GetLength(0); i++)
            {
                for (var j = 0; j < tmpWorld.GetLength(1); j++)
                {
                    var numberOfNeighbors = NeighborCounter.GetNumberOfNeighbors(tmpWorld, i, j);

                    if (tmpWorld[i, j] == 0)
                    {
                        if (numberOfNeighbors == 3)
                        {
                            worldManager.PutLifeTile(i, j);
                        }
                        else
                        {
                            worldManager.PutDeadTile(i, j);
                        }
                    }
                    else
                    {
                        // A live cell with no neighbours, or with six to eight, dies; every other
                        // count keeps it alive.
                        if (numberOfNeighbors >= 1 && numberOfNeighbors <= 5)
                        {
                            worldManager.PutLifeTile(i, j);
                        }
                        else
                        {
                            worldManager.PutDeadTile(i, j);
                        }
                    }
                }
            }
        }
    }
}
