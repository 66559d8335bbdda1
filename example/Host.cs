// The start: runs the frame loop in real time and carries out the typed commands (see README).
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;

/// <summary>
/// Drives the engine from a stream of text commands. A background thread copies input lines into a
/// blocking queue while the main loop runs frames and takes at most one command after each frame.
/// Execute splits a command into a verb, an object name looked up through Engine.Find, and up to
/// two more arguments, then maps the verb onto an Engine call or a component property. The loop
/// ends once Engine.HasQuit is true, whether from a quit command, the end of input or a quit raised
/// during a frame.
/// </summary>
public static class Host
{
    /// <summary>
    /// Frames run all the time; commands are read on a thread and done in order with at least one
    /// frame between them. `wait` holds the next command back while its frames run. The end of the
    /// input quits.
    /// </summary>
    public static void Run(TextReader input)
    {
        BlockingCollection<string> lines = new BlockingCollection<string>();
        // Reading runs on its own thread so a blocking ReadLine never stops frames from running.
        // CompleteAdding marks the end of input, which lets the main loop tell an empty queue from
        // a finished one.
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = input.ReadLine()) != null)
            {
                lines.Add(line);
            }
            lines.CompleteAdding();
        });
        // A background thread does not keep the process alive after the main loop returns, even
        // while ReadLine is still waiting.
        reader.IsBackground = true;
        reader.Start();
        while (!Engine.HasQuit)
        {
            // A frame runs before every attempt to take a command, which is what keeps at least
            // one frame between two commands.
            Engine.Run(0);
            string command;
            // This is checked again after the frame, so a quit raised during that frame ends the
            // loop before another command is taken.
            if (Engine.HasQuit)
            {
                break;
            }
            // TryTake does not block: when no line is ready, the loop simply runs another frame.
            if (lines.TryTake(out command))
            {
                command = command.Trim();
                if (command.Length > 0 && !command.StartsWith("#"))
                {
                    Console.WriteLine("> " + command);
                    Execute(command);
                }
            }
            else if (lines.IsCompleted)
            {
                // The input is over only when the queue is empty and adding has completed; a
                // merely empty queue just waits.
                Console.WriteLine("> quit (end of input)");
                Engine.Quit();
            }
        }
    }

    static void Execute(string command)
    {
        // The verb is split off first, and at most three argument words follow, with the third
        // keeping its spaces. For example, "click btn Method hello world" gives the args btn,
        // Method and "hello world".
        string[] words = command.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string verb = words[0], rest = words.Length > 1 ? words[1].Trim() : "";
        string[] args = rest.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        // args[0] is always tried as an object name, even for verbs such as key or wait that never
        // use go.
        GameObject go = args.Length > 0 ? Engine.Find(args[0]) : null;
        switch (verb)
        {
            case "click":
                if (go == null)
                {
                    // With no matching object, the whole rest of the line, spaces included, is
                    // tried as a GUI button label.
                    if (!Engine.QueueGuiClick(rest))
                    {
                        Console.WriteLine("  no object or GUI button '" + rest + "'");
                    }
                }
                else if (Usable(go))
                {
                    Engine.Click(go);
                    if (args.Length > 1)
                    {
                        int number;
                        // A third word that parses as an int is sent as a number, otherwise as a
                        // string; with only two words the message carries null. For example,
                        // "click seat1 OnBet 50" sends OnBet with the int 50.
                        Engine.Send(go, args[1], args.Length < 3 ? null : int.TryParse(args[2], out number) ? (object)number : args[2]);
                    }
                }
                break;
            case "type":
                // With more than one word, the text is everything after the object name: "type
                // nameInput Ravi Kumar" gives "Ravi Kumar". A single word is both the text and the
                // name that was looked up.
                string text = args.Length > 1 ? rest.Substring(args[0].Length).Trim() : rest;
                tk2dUITextInput field = go?.GetComponent<tk2dUITextInput>();
                tk2dTextMesh mesh = go?.GetComponent<tk2dTextMesh>();
                if (go != null && !Usable(go))
                {
                    break;
                }
                if (field != null)
                {
                    field.Text = text;
                }
                else if (mesh != null)
                {
                    mesh.text = text;
                }
                else
                {
                    // This path is reached when no object was found, and also when the found
                    // object has neither a text input nor a text mesh.
                    Engine.SetGuiText(text);
                }
                break;
            case "slide":
                float value;
                if (go == null || args.Length < 2 || !float.TryParse(args[1], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                {
                    Console.WriteLine("  usage: slide OBJECT VALUE (an object with a progress bar or scrollbar, 0..1)");
                }
                else if (Usable(go) && !Engine.Slide(go, value))
                {
                    Console.WriteLine("  no progress bar or scrollbar on " + Engine.PathOf(go));
                }
                break;
            case "toggle":
                if (go == null)
                {
                    Console.WriteLine("  no object '" + rest + "'");
                }
                else if (Usable(go) && !Engine.Toggle(go))
                {
                    Console.WriteLine("  no toggle button on " + Engine.PathOf(go));
                }
                break;
            case "key":
                KeyCode key;
                // KeyCode names match without regard to case, so "space" and "Space" both work.
                if (Enum.TryParse(rest, true, out key))
                {
                    Engine.PressKey(key);
                }
                else
                {
                    Console.WriteLine("  unknown key '" + rest + "'");
                }
                break;
            case "wait":
                float seconds;
                if (float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                {
                    // Engine.Run is called on this thread, so no further command is taken until it
                    // returns. A duration that does not parse is ignored without a message.
                    Engine.Run(seconds);
                }
                break;
            case "screen":
                Console.Write(Engine.ScreenListing());
                break;
            case "net":
                // Any argument other than exactly "off", including no argument at all, turns the
                // network on.
                Engine.SetNetwork(rest != "off");
                break;
            case "pause":
                Engine.Pause(true);
                break;
            case "resume":
                Engine.Pause(false);
                break;
            case "quit":
                Engine.Quit();
                break;
            default:
                Console.WriteLine("  unknown command '" + verb + "'");
                break;
        }
    }

    /// <summary>
    /// Prints a notice for an inactive object and returns false so the caller skips its action;
    /// click, type, slide and toggle all check through here.
    /// </summary>
    static bool Usable(GameObject go)
    {
        if (!go.activeInHierarchy)
        {
            Console.WriteLine("  " + Engine.PathOf(go) + " is not active");
        }
        return go.activeInHierarchy;
    }
}
