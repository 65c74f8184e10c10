/*
 * One generation step: an implementation reads worldManager.world and writes the next state back
 * through the same manager.
 */
namespace GameOfLife
{
    public interface Rule
    {
        void UpdateState(WorldManager worldManager);
    }
}
