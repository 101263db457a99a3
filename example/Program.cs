// The start: plays typed input and prints what the player sees and hears.
using System;
using UnityEngine;

Level.Start();
for (string line; !Engine.quit && (line = Console.ReadLine()) != null;)
    Console.WriteLine(Level.Play(line));
