using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
    /// <summary>
    /// The start: registers the scenes, opens "Home" as the game starts, then carries out the
    /// player's commands read from standard input, one a line.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Scenes.Register();
            SceneManager.LoadScene("Home");
            var player = new Player(Console.Out);
            player.Wait(0.1f);
            string line;
            while ((line = Console.ReadLine()) != null && player.Do(line))
            {
            }
        }
    }
}
