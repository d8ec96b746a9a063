/*
 * Contract for distributing points from a given Ship; implementations decide how.
 */
namespace Game
{
    public interface IPointsDistributor
    {
        void DistributePointsFrom(Game.Ships.Ship ship);
    }
}
