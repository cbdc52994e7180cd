/*
 * Turns each typed line into one action on the running scene and then moves play on. Execute
 * splits the line into words, picks a case by the first word and finds its targets among
 * Engine.Objects through Find, FindButton and Collider, each of which throws ArgumentException
 * when nothing fits. After a command succeeds, one frame is played, or two when Engine.Frame
 * reports true. A thrown exception skips those frames and is printed as a single error line. Walk
 * plays frames of its own, one per step, before that closing frame.
 */
using System;
using System.Globalization;
using System.Linq;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The player's typed commands; each is followed by one played frame. An unknown name or command
/// prints a one-line error and play goes on.
/// </summary>
public static class Commands
{
    /// <summary>
    /// Distance the hero covers per second in Walk; each frame moves it WalkSpeed times
    /// Time.deltaTime.
    /// </summary>
    const float WalkSpeed = 5f;

    public static void Execute(string line)
    {
        // RemoveEmptyEntries lets extra spaces pass: "  click   Play " gives the words "click" and
        // "Play". A blank line gives no words and returns without playing a frame.
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        // Rejoining with one space means a name keeps only single inner spaces. Commands that read
        // words[1] or words[2] take one word each, so only those using rest can name objects with
        // spaces.
        string rest = string.Join(" ", words.Skip(1));
        try
        {
            switch (words[0])
            {
                // A missing word makes words[1] throw IndexOutOfRangeException, which the catch
                // below reports as "missing argument".
                case "wait": Engine.Play(Number(words[1])); break;
                case "click": FindButton(rest).onClick.Invoke(); break;
                case "slide": Find(words[1]).GetComponent<Slider>().value = Number(words[2]); break;
                case "press": Pointer(rest, true); break;
                case "release": Pointer(rest, false); break;
                case "touch": Hero().GetComponentInChildren<PlayerTriggerCollider>().OnTriggerEnter(Collider(rest)); break;
                case "hit": Find(words[1]).GetComponent<vMeleeManager>().Hit(Find(words[2])); break;
                case "goto": Walk(new Vector3(Number(words[1]), 0, Number(words[2]))); break;
                // Without a third word the amount is "0", so "cheat money" adds nothing and "cheat
                // clear" needs no amount.
                case "cheat": Cheat(words[1], words.Length > 2 ? words[2] : "0"); break;
                // Only the exact word "off" takes the network away; any other word counts as
                // reachable.
                case "net": Application.internetReachability = words[1] == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; break;
                // The cast truncates toward zero, so "scene 2.9" loads scene 2.
                case "scene": SceneManager.LoadScene((int)Number(words[1])); break;
                case "show": Show(); break;
                case "list": List(rest); break;
                default: throw new ArgumentException("unknown command " + words[0]);
            }
            // A scene loaded at the end of the frame starts in the next one.
            if (Engine.Frame())
            {
                Engine.Frame();
            }
        }
        catch (Exception e)
        {
            // Other exceptions print their own message, such as a FormatException from Number or
            // an ArgumentException from the lookups.
            Console.WriteLine("error: " + (e is IndexOutOfRangeException ? "missing argument" : e.Message));
        }
    }

    static float Number(string text)
    {
        // InvariantCulture keeps "1.5" meaning one and a half whatever the machine's locale.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    static vThirdPersonController Hero()
    {
        // Unity's overloaded bool test on the instance also treats a destroyed hero as absent.
        if (!vThirdPersonController.instance)
        {
            throw new ArgumentException("no hero here");
        }
        return vThirdPersonController.instance;
    }

    static bool IsDead(GameObject o)
    {
        vCharacter character = o.GetComponent<vCharacter>();
        EnemyBot bot = o.GetComponent<EnemyBot>();
        // An object may carry either component, and it counts as dead if either one reports
        // isDead.
        return (character != null && character.isDead) || (bot != null && bot.isDead);
    }

    /// <summary>
    /// The active object of that name; of several, the living before the dead, then the nearest to
    /// the hero.
    /// </summary>
    static GameObject Find(string name)
    {
        Vector3 hero = vThirdPersonController.instance ? vThirdPersonController.instance.transform.position : Vector3.zero;
        // OrderBy on a bool puts false first, so living objects come before dead ones; among
        // equals the smaller squared distance wins. With no hero, distance is measured from the
        // origin.
        GameObject found = Engine.Objects.Where(o => o.name == name && o.activeInHierarchy)
            .OrderBy(IsDead).ThenBy(o => (o.transform.position - hero).sqrMagnitude).FirstOrDefault();
        if (found == null)
        {
            throw new ArgumentException("no object " + name);
        }
        return found;
    }

    static Collider Collider(string name)
    {
        Collider collider = Find(name).GetComponent<Collider>();
        if (collider == null)
        {
            throw new ArgumentException(name + " has no collider");
        }
        return collider;
    }

    static bool Tappable(Button button)
    {
        return button.isActiveAndEnabled && button.interactable;
    }

    /// <summary>
    /// A tappable button by its name, or the one on the card that shows that text.
    /// </summary>
    static Button FindButton(string name)
    {
        // Tappable already requires an active, enabled, interactable button, so no separate
        // hierarchy test is needed. When several buttons share a name, the first in Engine.Objects
        // order wins.
        Button[] buttons = Engine.Objects.SelectMany(o => o.GetComponents<Button>()).Where(Tappable).ToArray();
        Button button = buttons.FirstOrDefault(b => b.name == name);
        if (button == null)
        {
            // The label must match the whole rest of the command exactly. The button is then
            // sought on the label's parent and its children, e.g. a price button beside an item's
            // name on a card.
            Text label = Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Text>()).FirstOrDefault(t => t != null && t.text == name);
            Transform card = label ? label.transform.parent : null;
            button = card ? card.GetComponentsInChildren<Button>().FirstOrDefault(Tappable) : null;
        }
        if (button == null)
        {
            throw new ArgumentException("no button " + name + " to tap");
        }
        return button;
    }

    static void Pointer(string name, bool down)
    {
        // One event object, with no event system behind it, goes to every handler.
        PointerEventData data = new PointerEventData(null);
        // Only components on the found object itself receive the event, not those on its children.
        foreach (MonoBehaviour handler in Find(name).GetComponents<MonoBehaviour>())
        {
            if (down && handler is IPointerDownHandler)
            {
                ((IPointerDownHandler)handler).OnPointerDown(data);
            }
            if (!down && handler is IPointerUpHandler)
            {
                ((IPointerUpHandler)handler).OnPointerUp(data);
            }
        }
    }

    static void Walk(Vector3 target)
    {
        Transform hero = Hero().transform;
        // Height is taken from the hero, so goto moves only across the ground plane.
        target.y = hero.position.y;
        // The check runs before any step, so a paused game or a dead hero fails at once instead of
        // moving.
        if (Time.timeScale <= 0f || Hero().isDead)
        {
            throw new ArgumentException("the hero cannot walk now");
        }
        // Each frame moves one step of WalkSpeed times Time.deltaTime. At 0.02 s a frame that is
        // 0.1 units, so a target 1 unit away takes about 10 frames before the last line snaps the
        // hero onto it.
        while ((target - hero.position).magnitude > WalkSpeed * Time.deltaTime)
        {
            hero.position += (target - hero.position).normalized * WalkSpeed * Time.deltaTime;
            Engine.Frame();
        }
        hero.position = target;
    }

    static void Cheat(string what, string amount)
    {
        if (what == "money")
        {
            // The cast truncates, so "cheat money 12.7" adds 12.
            LANRIDORCheatGUI.AddMoney((int)Number(amount));
        }
        else if (what == "clear")
        {
            LANRIDORCheatGUI.ClearPrefs();
        }
        else
        {
            throw new ArgumentException("unknown cheat " + what);
        }
    }

    static void Show()
    {
        GameObject[] active = Engine.Objects.Where(o => o.activeInHierarchy).ToArray();
        foreach (GameObject o in active)
        {
            Text text = o.GetComponent<Text>();
            Slider slider = o.GetComponent<Slider>();
            Image image = o.GetComponent<Image>();
            if (text != null)
            {
                // Multi-line text prints on one line, with its lines separated by " | ".
                Console.WriteLine(o.name + ": " + text.text.Trim().Replace("\n", " | "));
            }
            if (slider != null)
            {
                // The "0.##" format drops trailing zeros: 0.456 prints as 0.46 and 1 prints as 1.
                Console.WriteLine(o.name + ": " + slider.value.ToString("0.##", CultureInfo.InvariantCulture));
            }
            if (image != null && image.isFilled)
            {
                Console.WriteLine(o.name + ": " + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture));
            }
        }
        // Buttons are listed once, after all the values, by the names click expects.
        Console.WriteLine("buttons: " + string.Join(", ", active.SelectMany(o => o.GetComponents<Button>()).Where(Tappable).Select(b => b.name)));
    }

    static void List(string prefix)
    {
        // Ordinal StartsWith with an empty prefix matches every name, so a bare "list" prints all
        // active objects.
        foreach (GameObject o in Engine.Objects.Where(o => o.activeInHierarchy && o.name.StartsWith(prefix, StringComparison.Ordinal)))
        {
            string line = o.name + " " + o.transform.position;
            vCharacter character = o.GetComponent<vCharacter>();
            EnemyBot bot = o.GetComponent<EnemyBot>();
            if (character != null)
            {
                // An object with both components gets two health figures appended.
                line += " health " + character.currentHealth.ToString("0.##") + "/" + character.maxHealth;
            }
            if (bot != null)
            {
                line += " health " + bot.currentHealth.ToString("0.##") + "/" + bot.maxHealth;
            }
            Console.WriteLine(line);
        }
    }
}
