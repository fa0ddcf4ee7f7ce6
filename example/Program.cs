using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using UnityEngine;

// Plays the host's part: loads the scene and runs frames of 0.1 s until the game is over.
var keys = new Dictionary<char, KeyCode>
{
    ['a'] = KeyCode.LeftArrow, ['d'] = KeyCode.RightArrow, ['w'] = KeyCode.UpArrow, ['s'] = KeyCode.DownArrow,
};
Console.WriteLine("keys: a left, d right, w rotate, s down, space drop, f share");
Scene.Load();
string shown = "";
do
{
    // From a terminal keys are taken as typed; piped input gives one character a frame.
    int c = Console.IsInputRedirected ? Console.Read() : Console.KeyAvailable ? Console.ReadKey(true).KeyChar : 0;
    if (!Console.IsInputRedirected) Thread.Sleep(100);
    if (c == ' ') UIManager.instance.pressDown = true;
    if (c == 'f') m_FBController.instance.ShareFB();
    if (keys.TryGetValue((char)c, out var key)) Engine.Frame(0.1f, key);
    else Engine.Frame(0.1f);

    var screen = new StringBuilder();
    for (int y = Grid.height - 1; y >= 0; y--)
    {
        for (int x = 0; x < Grid.width; x++) screen.Append(Grid.grid[x, y] != null ? '#' : '.');
        screen.AppendLine();
    }
    var ui = UIManager.instance;
    screen.Append($"score {ui.scoreText.text}  level {ui.levelText.text}  lines {ui.lineText.text}  next {ui.predictImage.sprite.name}");
    if (screen.ToString() != shown) Console.WriteLine(shown = screen.ToString());
} while (UIManager.instance.isInGame);
Console.WriteLine($"Game over. Score {PlayerPrefs.GetInt("Score")}, HighScore {PlayerPrefs.GetInt("HighScore")}");
