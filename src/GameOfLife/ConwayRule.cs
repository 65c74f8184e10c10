/*
 * Computes one generation of Conway's rule: a dead cell with exactly three live neighbours is
 * born, and a live cell survives with two or three. Neighbours are counted on a snapshot of the
 * grid, while the new state is written cell by cell through WorldManager's PutLifeTile and
 * PutDeadTile, which update the array and the tilemap together.
 */
namespace GameOfLife
{
    public class ConwayRule : Rule
    {
        public void UpdateState(WorldManager worldManager)
        {
            // The snapshot keeps cells already rewritten in this scan from changing the counts of
            // cells visited later, so every cell sees the same previous generation.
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
                        // The three branches cover every count from 0 to 8, so each live cell is
                        // rewritten as well; edge cells can reach fewer neighbours because the
                        // grid does not wrap.
                        if (numberOfNeighbors < 2)
                        {
                            worldManager.PutDeadTile(i, j);
                        }
                        else if (numberOfNeighbors == 2 || numberOfNeighbors == 3)
                        {
                            worldManager.PutLifeTile(i, j);
                        }
                        else if (numberOfNeighbors >= 4)
                        {
                            worldManager.PutDeadTile(i, j);
                        }
                    }
                }
            }
        }
    }
}
