// The start: plays the level from typed input and prints, a line each, what the player sees and hears.
using System;
using UnityEngine;

Level.Start();
for (string line; !Engine.quit && (line = Console.ReadLine()) != null;)
    Console.WriteLine(Level.Play(line));
