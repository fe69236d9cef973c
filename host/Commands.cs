// The typed commands that stand in for touch and keyboard, and "show", which prints what a
// player would see.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Commands
{
    readonly TextWriter output;
    GameObject dragged;

    public Commands(TextWriter output)
    {
        this.output = output;
    }

    /// <summary>
    /// Runs one command line; false on quit.
    /// </summary>
    public bool Run(string line)
    {
        int hash = line.IndexOf('#');
        if (hash >= 0) line = line.Substring(0, hash);
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        try
        {
            switch (words[0])
            {
                case "wait":
                    Engine.Run(Number(words[1]));
                    return true;
                case "press":
                    Input.Press(Key(words[1]));
                    break;
                case "hold":
                    Input.Hold(Key(words[1]));
                    Engine.Run(Number(words[2]));
                    Input.Release(Key(words[1]));
                    break;
                case "click":
                    Click(Find(Rest(words, 1)));
                    break;
                case "drag":
                    Drag(Find(string.Join(" ", words.Skip(1).Take(words.Length - 3))), Number(words[^2]), Number(words[^1]));
                    break;
                case "release":
                    Pointer(Find(Rest(words, 1)), new Vector2(), ExecuteEvents.pointerUpHandler);
                    dragged = null;
                    break;
                case "type":
                    Find(words[1]).GetComponent<TMP_InputField>().text = Rest(words, 2);
                    break;
                case "slide":
                    Find(words[1]).GetComponent<Slider>().value = Number(words[2]);
                    break;
                case "focus":
                    Engine.SendToAll("OnApplicationFocus", words[1] == "on");
                    break;
                case "show":
                    Show();
                    return true;
                case "quit":
                    return false;
                default:
                    output.WriteLine("? unknown command: " + words[0]);
                    return true;
            }
        }
        catch (HostException e)
        {
            output.WriteLine("? " + e.Message);
            return true;
        }
        Engine.Frame();
        return true;
    }

    static string Rest(string[] words, int from) => string.Join(" ", words.Skip(from));

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    static KeyCode Key(string word)
    {
        if (!Enum.TryParse(word, true, out KeyCode key)) throw new HostException("no key " + word);
        return key;
    }

    class HostException : Exception
    {
        public HostException(string message) : base(message)
        {
        }
    }

    public static string Path(GameObject go)
    {
        return go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name;
    }

    /// <summary>
    /// The active object whose name or path ends with the given name.
    /// </summary>
    GameObject Find(string name)
    {
        List<GameObject> active = Engine.Objects.Where(go => go.activeInHierarchy).ToList();
        GameObject found = active.FirstOrDefault(go => go.name == name)
            ?? active.FirstOrDefault(go => Path(go).EndsWith(name));
        if (found == null) throw new HostException("no active object " + name);
        return found;
    }

    static PointerEventData PointerAt(Vector2 world)
    {
        Camera camera = Camera.main;
        if (camera != null)
        {
            float height = camera.orthographicSize * 2;
            float width = height * camera.aspect;
            Vector3 from = camera.transform.position;
            Input.mousePosition = new Vector3((world.x - from.x) / width * Screen.width + Screen.width / 2f,
                (world.y - from.y) / height * Screen.height + Screen.height / 2f, 0);
        }
        PointerEventData data = new PointerEventData();
        data.position = Input.mousePosition;
        data.pointerCurrentRaycast.worldPosition = world;
        return data;
    }

    static void Pointer<T>(GameObject target, Vector2 world, ExecuteEvents.EventFunction<T> handler) where T : IEventSystemHandler
    {
        ExecuteEvents.Execute(target, PointerAt(world), handler);
    }

    /// <summary>
    /// A tap: press, release and click on the object, where a Button only answers when interactable.
    /// </summary>
    void Click(GameObject target)
    {
        Button button = target.GetComponent<Button>();
        if (button != null && !button.interactable) throw new HostException(Path(target) + " can't be pressed");
        if (ScaledToZero(target)) throw new HostException(Path(target) + " can't be tapped: it is scaled to zero");
        GameObject cover = CoverOver(target);
        if (cover != null) throw new HostException(Path(target) + " can't be tapped: it is under " + Path(cover));
        Vector2 at = target.transform.position;
        Pointer(target, at, ExecuteEvents.pointerDownHandler);
        Pointer(target, at, ExecuteEvents.pointerUpHandler);
        Pointer(target, at, ExecuteEvents.pointerClickHandler);
    }

    /// <summary>
    /// Whether the object or a parent is scaled to zero, so that nothing of it shows.
    /// </summary>
    static bool ScaledToZero(GameObject go)
    {
        for (Transform t = go.transform; t != null; t = t.parent)
            if (t.localScale.x == 0 || t.localScale.y == 0) return true;
        return false;
    }

    /// <summary>
    /// The active cover drawn after the object that fills one of its parents, so that a tap on it
    /// can't land, as the engine's raycast takes the topmost target under the finger; null when
    /// there is none.
    /// </summary>
    static GameObject CoverOver(GameObject go)
    {
        for (Transform t = go.transform; t.parent != null; t = t.parent)
        {
            bool after = false;
            for (int i = 0; i < t.parent.childCount; i++)
            {
                GameObject child = t.parent.GetChild(i).gameObject;
                if (after && child.activeSelf && child.GetComponent<Scenes.Cover>() != null) return child;
                after |= child == t.gameObject;
            }
        }
        return null;
    }

    void Drag(GameObject target, float x, float y)
    {
        if (dragged != target)
        {
            dragged = target;
            Pointer(target, new Vector2(x, y), ExecuteEvents.pointerDownHandler);
        }
        Pointer(target, new Vector2(x, y), ExecuteEvents.dragHandler);
    }

    /// <summary>
    /// Prints what a player would see now.
    /// </summary>
    public void Show()
    {
        output.WriteLine("== scene " + SceneManager.ActiveScene + " at " + Time.time.ToString("F2", CultureInfo.InvariantCulture) + " s");
        foreach (GameObject go in Engine.Objects.ToList())
        {
            if (!go.activeInHierarchy || ScaledToZero(go)) continue;
            string path = Path(go);
            foreach (Component c in go.GetComponents<Component>())
            {
                switch (c)
                {
                    case TMP_Text text when !string.IsNullOrEmpty(text.text):
                        output.WriteLine("text " + path + ": " + text.text.Replace("\n", " | "));
                        break;
                    case Button button:
                        output.WriteLine("button " + path + (button.interactable && CoverOver(go) == null ? "" : " (can't press)"));
                        break;
                    case Slider slider:
                        output.WriteLine("slider " + path + ": " + F(slider.value) + " of " + F(slider.maxValue));
                        break;
                    case TMP_InputField field:
                        output.WriteLine("input " + path + ": " + field.text);
                        break;
                    case Image image when image.sprite != null && !(c is Selectable):
                        output.WriteLine("image " + path + ": " + image.sprite.name + Pixels(image.sprite.texture) + (image.fillAmount < 1 ? " fill " + F(image.fillAmount) : ""));
                        break;
                    case SpriteRenderer sprite when sprite.sprite != null:
                        output.WriteLine("sprite " + path + ": " + sprite.sprite.name + " at " + go.transform.position + " scale " + go.transform.lossyScale);
                        break;
                    case SkeletonGraphic graphic when graphic.Skeleton != null:
                        output.WriteLine("character " + path + ": " + Skin(graphic.Skeleton) + "; " + graphic.AnimationState);
                        break;
                    case SkeletonAnimation animation when animation.skeleton != null:
                        output.WriteLine("character " + path + ": " + Skin(animation.skeleton) + "; " + animation.AnimationState);
                        break;
                    case SkeletonMecanim mecanim when mecanim.skeleton != null:
                        output.WriteLine("character " + path + ": " + Skin(mecanim.skeleton));
                        break;
                    case FootballPlayer player:
                        output.WriteLine("player " + path + " at " + go.transform.position + " scale " + go.transform.localScale
                            + (player.GetComponent<Rigidbody2D>().constraints == RigidbodyConstraints2D.FreezeAll ? " frozen" : "")
                            + " kick " + F(player.kickStrength) + " speed " + F(player.movementSpeed) + " jump " + F(player.jumpHeight));
                        break;
                    case Ball ball:
                        output.WriteLine("ball at " + go.transform.position + (ball.IsStopped() ? " stopped" : ""));
                        break;
                    case Goal:
                        output.WriteLine("goal " + path + " at " + go.transform.position + " scale " + go.transform.localScale);
                        break;
                }
            }
        }
        foreach ((string clip, float volume) in AudioSource.TakePlayed())
            output.WriteLine("sound " + clip + " at volume " + F(volume));
        output.Flush();
    }

    static string Skin(Spine.Skeleton skeleton)
    {
        if (skeleton.Skin == null) return "no skin";
        return skeleton.Skin.Parts.Count > 0 ? string.Join(", ", skeleton.Skin.Parts) : skeleton.Skin.Name;
    }

    /// <summary>
    /// A texture's pixels, top row first: '#' where a pixel shows, '.' where it is clear.
    /// </summary>
    static string Pixels(Texture2D texture)
    {
        if (texture == null) return "";
        Color[] pixels = texture.GetPixels();
        return " " + string.Join("|", Enumerable.Range(0, texture.height).Reverse().Select(y =>
            new string(pixels.Skip(y * texture.width).Take(texture.width).Select(p => p.a > 0 ? '#' : '.').ToArray())));
    }

    static string F(float f) => f.ToString("0.##", CultureInfo.InvariantCulture);
}
