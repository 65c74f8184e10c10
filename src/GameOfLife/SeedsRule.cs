/*
 * Computes one generation of the Seeds rule. A dead cell with exactly two live neighbours is born,
 * and every live cell dies. Counts read a cloned snapshot, so cells rewritten during the scan do
 * not affect their neighbours' results.
 */
namespace GameOfLife
{
    public class SeedsRule : Rule
    {
        public void UpdateState(WorldManager worldManager)
        {
            var tmpWorld = (int[,]) worldManager.world.Clone();

            for (var i = 0; i < tmpWorld.GetLength(0); i++)
            {
                for (var j = 0; j < tmpWorld.GetLength(1); j++)
                {
                    if (tmpWorld[i, j] == 0)
                    {
                        if (NeighborCounter.GetNumberOfNeighbors(tmpWorld, i, j) == 2)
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
                        // Live cells die whatever their count, so the neighbour count is computed
                        // only in the dead-cell branch.
                        worldManager.PutDeadTile(i, j);
                    }
                }
            }
        }
    }
}
