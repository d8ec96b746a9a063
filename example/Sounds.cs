using Core.Audio;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The sound player of a scene with the game's sound clips (blank clips of the sounds' lengths).
    /// </summary>
    public static class Sounds
    {
        public static SimpleSoundPlayer Create()
        {
            var player = Build.Object("Sounds").AddComponent<SimpleSoundPlayer>();
            player.sounds = new[] {
                Build.Clip("game_over", 2f), Build.Clip("kill", 0.5f), Build.Clip("shoot", 0.4f),
                Build.Clip("weapon_back", 0.4f), Build.Clip("rotation", 0.3f), Build.Clip("attack", 0.5f),
                Build.Clip("eat_static_food", 0.2f), Build.Clip("eat_moving_food", 0.3f), Build.Clip("eat_ship_food", 0.3f)
            };
            return player;
        }
    }
}
