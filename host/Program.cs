// Host: the start. Registers the scene builders, loads the first scene and runs frames; reads typed commands
// from standard input, one a line, and prints one status line after each. Ends at the end of the input or when
// the game quits.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static class Program
    {
        public const string Help = "commands: up|down|left|right (or w|a|s|d), aim up|down|left|right, confirm, cancel, slot 1-4, interact, bag, pause, upgrades, skip, key <name>, click <button>, hover [name], drag <slot> [slot], mouse <x> <z>, mouse click, stats, reveal [up|down|left|right], wait [seconds], look, status, help, quit";

        public static int Main(string[] args)
        {
            Run(Console.In, Console.Out, args.Length > 0 ? args[0] : Assets.Splash);
            return 0;
        }

        /// <summary>Starts a fresh player at the first scene and plays the commands; returns when the input ends or the game quits.</summary>
        public static void Run(TextReader input, TextWriter output, string firstScene = Assets.Splash)
        {
            Engine.Reset();
            Scenes.RegisterAll();
            Look.CommandStart = 0;
            Engine.LoadSceneNow(firstScene);
            Engine.Frames(2); // the scene starts, and what it sets up a frame after its start is done
            output.WriteLine(Status());
            Commands(input, output);
        }

        /// <summary>Plays the commands on the running game; returns when the input ends or the game quits.</summary>
        public static void Commands(TextReader input, TextWriter output)
        {
            string line;
            while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                if (!line.StartsWith("look")) Look.CommandStart = Time.unscaledTime;
                if (!Command(line, output)) break;
                if (!Engine.QuitRequested) output.WriteLine(Status());
            }
            if (Engine.QuitRequested) output.WriteLine("quit");
        }

        static bool Command(string line, TextWriter output)
        {
            string[] parts = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            string verb = parts[0].ToLowerInvariant();
            string arg = parts.Length > 1 ? parts[1].Trim() : "";
            switch (verb)
            {
                case "quit":
                case "exit":
                    return false;
                case "help":
                    output.WriteLine(Help);
                    return true;
                case "status":
                    return true;
                case "look":
                    foreach (string shown in Look.Lines()) output.WriteLine(shown);
                    return true;
                case "wait":
                    Engine.RunSeconds(arg.Length > 0 ? float.Parse(arg, CultureInfo.InvariantCulture) : 1f);
                    Engine.Frame(); // a scene loaded in the last frame starts
                    return true;
                case "key":
                    Input.Press(arg);
                    // on the keyboard stand-in too, where the game's input actions read it ("key pagedown")
                    if (!int.TryParse(arg, out _) && Enum.TryParse(arg.Replace(" ", ""), true, out UnityEngine.InputSystem.Key key)) UnityEngine.InputSystem.Keyboard.current.Press(key);
                    Settle();
                    return true;
                case "click":
                    Selectable clicked = UnityEngine.Object.FindObjectsOfType<Selectable>()
                        .FirstOrDefault(b => (b is Button || b is Toggle) && string.Equals(b.name, arg, StringComparison.OrdinalIgnoreCase) && Visible(b));
                    // a pointer click goes to every click handler on the object (the button's own, its sound, a shop or store item's)
                    if (clicked != null && EventSystem.current) EventSystem.current.Click(clicked.gameObject);
                    else if (clicked is Toggle toggle) toggle.Press();
                    else if (clicked is Button button) button.Press();
                    else if ((Pointed<IPointerClickHandler>(arg) ?? Pointed<IPointerDownHandler>(arg)) is GameObject pointed) EventSystem.current.Click(pointed);
                    else { output.WriteLine("no button named " + arg); return true; }
                    Settle();
                    return true;
                case "drag":
                    string[] ends = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    GameObject from = ends.Length > 0 ? Pointed<IBeginDragHandler>(ends[0]) : null;
                    GameObject to = ends.Length > 1 ? Pointed<IDropHandler>(ends[1]) : null;
                    if (from == null || ends.Length > 1 && to == null) { output.WriteLine("nothing to drag named " + arg); return true; }
                    EventSystem.current.Drag(from, to);
                    Engine.RunSeconds(0.5f);
                    return true;
                case "hover":
                    GameObject hovered = Pointed<IPointerEnterHandler>(arg);
                    if (hovered == null && arg.Length > 0) { output.WriteLine("nothing to hover named " + arg); return true; }
                    EventSystem.current.Hover(hovered);
                    Engine.Frame();
                    return true;
                default:
                    if (!Controls.Apply(verb, arg)) { output.WriteLine("unknown command: " + line + " (" + Help + ")"); return true; }
                    Settle();
                    return true;
            }
        }

        /// <summary>A shown UI object of that name that takes the pointer (a drink slot), or null.</summary>
        static GameObject Pointed<T>(string name) where T : class =>
            UnityEngine.Object.FindObjectsOfType<RectTransform>()
                .Where(t => string.Equals(t.name, name, StringComparison.OrdinalIgnoreCase) && t.GetComponent<T>() != null && Visible(t))
                .Select(t => t.gameObject).FirstOrDefault();

        /// <summary>A UI object takes the pointer only where it is shown: no disabled canvas or hidden group above it.</summary>
        static bool Visible(Component button) =>
            button.GetComponentsInParent<Canvas>(true).All(c => c.enabled)
            && button.GetComponentsInParent<CanvasGroup>(true).All(g => g.alpha > 0 && g.interactable);

        static bool subscribed, playerWaiting, turnTaken;

        /// <summary>The game holds play (a fall or death sequence, a cutscene) until it returns to a state that takes input.</summary>
        static bool Holding() => StateManager.instance && (StateManager.instance.CurrentState == GameStates.Freeze || StateManager.instance.CurrentState == GameStates.Cutscene);

        /// <summary>The shop, the bag and the upgrade screen take the input while the world waits.</summary>
        static bool InMenu() => StateManager.instance && (StateManager.instance.CurrentState == GameStates.Shop
            || StateManager.instance.CurrentState == GameStates.Inventory || StateManager.instance.CurrentState == GameStates.Upgradestore);

        /// <summary>Runs the frame that reads the input, then lets the game settle: until the world waits for the
        /// player's next move again, a menu takes the input or play goes on after one, play goes on with no turn taken
        /// (a refused step, an interaction that ends no turn), or five seconds at the most.</summary>
        static void Settle()
        {
            if (!subscribed)
            {
                DriverLinearv02.OnWaitingForPlayer += player => playerWaiting = true;
                subscribed = true;
            }
            playerWaiting = turnTaken = false;
            // a step, a drink's effect or an interaction that ends the turn: the world steps until the player's next move
            GameEventManager events = GameEventManager.instance;
            ToolUserPlayer user = UnityEngine.Object.FindObjectOfType<ToolUserPlayer>();
            Action taken = () => turnTaken = true;
            Action<ToolBase> used = tool => turnTaken = true;
            if (events) { events.OnWalkAnticipate += taken; events.OnPlayerMadeStep += taken; }
            if (user) user.OnDoingEffect += used;
            bool fromMenu = InMenu();
            Engine.RunSeconds(0.5f);
            Engine.RunUntil(() => playerWaiting && !Holding() || InMenu() || fromMenu && StateManager.instance.CurrentState == GameStates.Gameplay
                || !turnTaken && StateManager.instance && StateManager.instance.CurrentState == GameStates.Gameplay || Engine.QuitRequested, 250);
            if (events) { events.OnWalkAnticipate -= taken; events.OnPlayerMadeStep -= taken; }
            if (user) user.OnDoingEffect -= used;
        }

        public static string Status() => "[" + Controls.Status() + "]";
    }
}
