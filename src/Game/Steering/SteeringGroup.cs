namespace Game.Steering
{
    /// <summary>
    /// Combines steering behaviours into the output a MovingEntity applies each physics step.
    /// </summary>
    public abstract class SteeringGroup
    {
        public abstract SteeringOutput Calculate(MovingEntity entity);
    }
}
