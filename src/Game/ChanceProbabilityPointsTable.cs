using UnityEngine;

namespace Game
{
    /// <summary>
    /// One row of Config's chance table: while the user ship has up to this many points, a npc ship
    /// that appears gets this chance (its tree's "ChanceProbability" variable).
    /// </summary>
    [System.Serializable]
    public class ChanceProbabilityPointsTable
    {
        [Tooltip("The user ship points up to which this row applies; rows go in ascending order.")]
        public int points;

        [Tooltip("The chance probability given to a npc ship's behaviour tree.")]
        public int chance;
    }
}
