// The start: registers the game's scenes and prefabs, then runs the steps of the command line in
// order, printing the screen after each: the active Texts and Sliders, and the saved PlayerPrefs.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Register();
        foreach (string step in args)
        {
            Scenes.Step(step);
            Console.WriteLine("== after " + step);
            foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
                Console.WriteLine("  " + text.name + ": " + text.text);
            foreach (Slider slider in UnityEngine.Object.FindObjectsOfType<Slider>())
                Console.WriteLine("  " + slider.name + ": " + slider.value.ToString("0.00"));
            Console.WriteLine("  PlayerPrefs: " + string.Join(", ", PlayerPrefs.values.Select(p => p.Key + "=" + p.Value)));
        }
    }
}
