/*
 * The host's part, as the Unity player would be: loads the game's scene, runs its frames on game
 * time and reads typed commands, one a line, from standard input (see README.md).
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

GameScene.Load();
Engine.Frame();
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    if (words[0] == "quit") break;
    if (words[0] == "show") Show();
    else if (words[0] == "wait" && words.Length == 2) Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
    else if (words[0] is "tap" or "press" or "release" && words.Length >= 2)
    {
        GameObject target = Engine.Find(words[1], words.Length > 2 ? int.Parse(words[2]) : 1);
        if (target == null) Console.WriteLine("no active " + words[1]);
        else if (words[0] == "tap") Engine.Tap(target);
        else if (words[0] == "press") Engine.Press(target);
        else Engine.Release(target);
    }
    else Console.WriteLine("unknown command: " + line);
    Engine.Frame();
}

// One line an active object: its label, bar, button, image, scale, and the rows of an item list.
static void Show()
{
    foreach (GameObject root in Engine.roots) Print(root.transform);
}

static void Print(Transform node)
{
    GameObject o = node.gameObject;
    if (!o.activeSelf) return;
    List<string> parts = new List<string>();
    if (o.GetComponent<Text>() is Text text) parts.Add("\"" + text.text.ReplaceLineEndings(" ") + "\"");
    if (o.GetComponent<Slider>() is Slider bar) parts.Add(bar.value.ToString("0.000", CultureInfo.InvariantCulture));
    if (o.GetComponent<Button>() is Button button) parts.Add(button.interactable ? "enabled" : "disabled");
    if (o.GetComponent<Image>() is Image image)
    {
        if (image.sprite != null) parts.Add("sprite " + image.sprite.name);
        if (image.color.a < 1) parts.Add("alpha " + image.color.a.ToString(CultureInfo.InvariantCulture));
        if (image.fillAmount < 1) parts.Add("fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
    }
    string scale = node.localScale.x.ToString("0.00", CultureInfo.InvariantCulture);
    if (scale != "1.00") parts.Add("scale " + scale);
    if (o.name.EndsWith("List")) parts.Add(node.childCount + " rows");
    if (parts.Count > 0) Console.WriteLine(o.name + ": " + string.Join(", ", parts));
    for (int i = 0; i < node.childCount; i++) Print(node.GetChild(i));
}
