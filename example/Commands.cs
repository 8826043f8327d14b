/*
 * Runs typed commands against the objects Engine holds, then advances Engine frames so their
 * effects show: load runs one frame, click, call and move run one only when they act, and wait
 * runs many. Execute catches exceptions from the command itself, so a bad line prints a message
 * and the loop goes on; only quit returns false. It compares Engine.SceneLoads before and after,
 * so any command that led to a scene load gets one extra frame and prints the active scene's name.
 * That covers load itself and also a clicked button or a called method.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The typed commands. load, click, call, move and key act, then run one frame, as Unity handles
/// input within a frame; wait runs the frames of that many seconds.
/// </summary>
public static class Commands
{
    public const string Help = "commands: load SCENE | click NAME | call NAME METHOD [ARG] | move NAME X Y Z | wait SECONDS | key KEY | platform NAME | show NAME | list | quit";

    /// <summary>Runs one command line; false for quit.</summary>
    public static bool Execute(string line)
    {
        // Empty entries are dropped, so doubled spaces don't shift the arguments; a blank line
        // gives no words and returns true without acting.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        int loads = Engine.SceneLoads;
        try
        {
            switch (words[0])
            {
                case "quit": return false;
                case "load": SceneManager.LoadScene(words[1]); Engine.Frame(); break;
                case "click": Click(words[1]); break;
                // The fourth word, if there is one, is the single argument passed on; any words
                // after it are ignored.
                case "call": Call(Find(words[1]), words[2], words.Length > 3 ? words[3] : null); break;
                case "move": Move(Find(words[1]), Number(words[2]), Number(words[3]), Number(words[4])); break;
                case "wait": Engine.Run(Number(words[1])); break;
                // Enum.Parse matches names case-sensitively; an unknown name throws
                // ArgumentException, whose message the second catch prints.
                case "key": Engine.Press(Enum.Parse<KeyCode>(words[1])); break;
                case "platform": Application.platform = Enum.Parse<RuntimePlatform>(words[1]); break;
                case "show": Show(Find(words[1])); break;
                case "list": Console.WriteLine(string.Join(", ", Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.name))); break;
                default: Console.WriteLine(Help); break;
            }
        }
        catch (TargetInvocationException e)
        {
            // Reflection wraps what the called game method throws, so the inner exception's type
            // name and message are printed instead of the wrapper's.
            Console.WriteLine("ERROR: " + e.InnerException.GetType().Name + ": " + e.InnerException.Message);
        }
        catch (Exception e)
        {
            // A missing word makes words[n] throw IndexOutOfRangeException, which prints the help
            // line; for example "move Car 1 2" fails at words[4]. Other errors, such as an unknown
            // object name, print their own message.
            Console.WriteLine(e is IndexOutOfRangeException ? Help : e.Message);
        }
        if (Engine.SceneLoads != loads)
        {
            // One more frame, so that the new scene has started.
            Engine.Frame();
            Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
        }
        return true;
    }

    /// <summary>The object of that name, an active one first.</summary>
    public static GameObject Find(string name) =>
        Engine.Objects.Where(o => o.name == name).OrderBy(o => !o.activeInHierarchy).FirstOrDefault()
        ?? throw new ArgumentException("no object named " + name);

    /// <summary>
    /// Invariant culture, so "1.5" is read with a dot as the decimal separator whatever the
    /// machine's locale.
    /// </summary>
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    static void Click(string name)
    {
        // Only active objects count, and the first of them that has a Button is used, so a
        // same-named button inside a hidden dialog is skipped.
        Button button = Engine.Objects.Where(o => o.name == name && o.activeInHierarchy).Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b != null);
        if (button == null) Console.WriteLine(name + " is not shown");
        else if (!button.interactable) Console.WriteLine(name + " can't be clicked");
        else
        {
            // The listeners run at once; the frame after lets the scene react to them.
            button.onClick.Invoke();
            Engine.Frame();
        }
    }

    /// <summary>A scene event: a public method of the object or of one of its components.</summary>
    static void Call(GameObject target, string methodName, string argument)
    {
        // The GameObject itself is searched first, then its components in order; the first method
        // that fits is invoked and no later one is tried.
        foreach (object receiver in new object[] { target }.Concat(target.GetComponents<Component>()))
            foreach (MethodInfo method in receiver.GetType().GetMethods().Where(m => m.Name == methodName))
            {
                ParameterInfo[] parameters = method.GetParameters();
                // A method fits when every parameter after the supplied ones has a default and, if
                // an argument is given, it has at least one parameter. With argument "5", M(int a,
                // bool b = false) fits and gets 5 and false, while M() is skipped.
                if (parameters.Skip(argument == null ? 0 : 1).Any(p => !p.HasDefaultValue) || (argument != null && parameters.Length == 0)) continue;
                object[] values = parameters.Select((p, i) => i == 0 && argument != null
                    ? Convert.ChangeType(argument, p.ParameterType, CultureInfo.InvariantCulture) : p.DefaultValue).ToArray();
                method.Invoke(receiver, values);
                Engine.Frame();
                return;
            }
        Console.WriteLine(target.name + " has no method " + methodName);
    }

    static void Move(GameObject target, float x, float y, float z)
    {
        // Only a car whose controller has canControl false is refused; objects without an
        // RCC_CarControllerV3 always move.
        RCC_CarControllerV3 car = target.GetComponent<RCC_CarControllerV3>();
        if (car != null && !car.canControl)
        {
            Console.WriteLine(target.name + " can't be driven now");
            return;
        }
        // Sets the world position, not the local one.
        target.transform.position = new Vector3(x, y, z);
        Engine.Frame();
    }

    static void Show(GameObject target)
    {
        Transform t = target.transform;
        Console.Write(target.name + ": active " + target.activeInHierarchy + ", position " + t.position + ", rotation " + t.rotation + ", scale " + t.localScale);
        if (t is RectTransform rect) Console.Write(", anchored " + rect.anchoredPosition);
        foreach (Component c in target.GetComponents<Component>())
        {
            // Each component is matched against the cases in order and the first matching type
            // wins; types not listed give null and print nothing.
            string value = c switch
            {
                Text text => "text \"" + text.text + "\"",
                Image image => "fill " + image.fillAmount.ToString("0.###", CultureInfo.InvariantCulture) + ", sprite " + image.sprite?.name + ", alpha " + image.color.a.ToString("0.##", CultureInfo.InvariantCulture),
                Button button => "interactable " + button.interactable,
                CanvasGroup group => "alpha " + group.alpha + ", interactable " + group.interactable,
                Collider collider => "enabled " + collider.enabled,
                RCC_CarControllerV3 car => "canControl " + car.canControl,
                Rigidbody body => "kinematic " + body.isKinematic,
                Animator animator => "trigger " + animator.lastTrigger,
                Renderer renderer => "material " + renderer.material?.name,
                Player player => "steering wheel " + player.rccSetting.useSteeringWheelForSteering + ", tilt " + player.rccSetting.useAccelerometerForSteering,
                RCC_Camera camera => "follows " + camera.playerCar?.name,
                _ => null
            };
            if (value != null) Console.Write("\n  " + c.GetType().Name + ": " + value);
        }
        Console.WriteLine();
    }
}
