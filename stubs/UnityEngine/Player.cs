// Stand-in for the Unity player's host side (UnityEngine namespace): runs the frame loop and
// takes the user's input as typed commands, one a line, until `quit`, the input's end or
// Application.Quit. `show` is the renderer's stand-in: the camera, the labels, and the textures
// of the visible textures and renderers.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;

namespace UnityEngine
{
    /// <summary>A world object drawn with a material (a map plane); `show` prints its texture.</summary>
    public class MeshRenderer : Component
    {
        /// <summary>
        /// A plain field that nothing draws, unlike Unity, where it is a property inherited from
        /// Renderer and a MeshFilter supplies the mesh that gets drawn.
        /// </summary>
        public Material sharedMaterial;
    }

    public static class Player
    {
        static TextWriter output;

        public static void Run(TextReader input, TextWriter writer)
        {
            output = writer;
            BlockingCollection<string> lines = new BlockingCollection<string>();
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = input.ReadLine()) != null)
                    lines.Add(line);
                lines.CompleteAdding();
            }) { IsBackground = true };
            reader.Start();
            Engine.Frame();
            while (!Application.quitRequested)
            {
                string line;
                if (lines.TryTake(out line, 16))
                {
                    if (line.Trim() == "quit")
                        break;
                    Execute(line.Trim());
                }
                else if (lines.IsCompleted)
                    break;
                Frame();
            }
            output.Flush();
        }

        static void Frame()
        {
            Engine.Frame();
            Input.keyUp = KeyCode.None;
        }

        static void RunFor(float seconds)
        {
            float end = Engine.time + seconds;
            while (Engine.time < end && !Application.quitRequested)
            {
                Thread.Sleep(10);
                Frame();
            }
        }

        static float Number(string text)
        {
            return float.Parse(text, CultureInfo.InvariantCulture);
        }

        /// <summary>The first active object, in hierarchy order, whose path ends with the given path.</summary>
        static GameObject Find(string path)
        {
            return Engine.Hierarchy().FirstOrDefault(go => go.activeInHierarchy && (go.Path == path || go.Path.EndsWith("/" + path)));
        }

        static void Execute(string line)
        {
            string[] words = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return;
            string rest = words.Length > 1 ? words[1] : string.Empty;
            string[] args = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            string[] pathAndText = rest.Split(new[] { ' ' }, 2);
            try
            {
                switch (words[0])
                {
                    case "click":
                        Click(rest);
                        break;
                    case "type":
                        Type(pathAndText[0], pathAndText.Length > 1 ? pathAndText[1] : string.Empty);
                        break;
                    case "submit":
                        Type(pathAndText[0], pathAndText.Length > 1 ? pathAndText[1] : string.Empty, true);
                        break;
                    case "wait":
                        RunFor(Number(args[0]));
                        break;
                    case "show":
                        Show();
                        break;
                    case "tap":
                        Gesture<TapRecognizer>("OnTap", new TapGesture { Position = new Vector2(Number(args[0]), Number(args[1])) });
                        break;
                    case "drag":
                        Drag(new Vector2(Number(args[0]), Number(args[1])), new Vector2(Number(args[2]), Number(args[3])));
                        break;
                    case "pinch":
                        Pinch(new Vector2(Number(args[0]), Number(args[1])), Number(args[2]));
                        break;
                    case "back":
                        Input.keyUp = KeyCode.Escape;
                        Frame();
                        break;
                    default:
                        output.WriteLine("unknown command: " + line);
                        break;
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                output.WriteLine("cannot read: " + line);
            }
            output.Flush();
        }

        /// <summary>NGUI's press and click, sent to an object with an enabled collider.</summary>
        static void Click(string path)
        {
            GameObject target = Find(path);
            Collider collider = target == null ? null : target.GetComponent<Collider>();
            if (collider == null || !collider.enabled)
            {
                output.WriteLine("nothing to click at " + path);
                return;
            }
            // The press and click go to the object found by path, with no raycast, unlike NGUI's
            // UICamera, which sends them only to the topmost collider under the touch, so an
            // object covered by another still gets the click here.
            UICamera.hoveredObject = target;
            target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            target.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
            UICamera.hoveredObject = null;
        }

        /// <summary>Types into a text field; a submit also presses the keyboard's done key in the same frame.</summary>
        static void Type(string path, string text, bool submit = false)
        {
            GameObject target = Find(path);
            UIInput field = target == null ? null : target.GetComponent<UIInput>();
            if (field == null)
            {
                output.WriteLine("no text field at " + path);
                return;
            }
            field.selected = true;
            field.text = text;
            field.selected = !submit;
        }

        static void Show()
        {
            Camera camera = Camera.main;
            output.WriteLine("camera: " + (camera == null ? "none" : camera.transform.position.ToString()));
            foreach (GameObject go in Engine.Hierarchy().Where(g => g.activeInHierarchy))
            {
                foreach (Component component in go.components)
                {
                    if (component is UILabel && ((UILabel)component).enabled)
                        output.WriteLine(go.Path + ": " + ((UILabel)component).text.Replace("\n", "\\n"));
                    else if (component is UITexture)
                        output.WriteLine(go.Path + ": [" + TextureName(((UITexture)component).mainTexture) + "]");
                    else if (component is MeshRenderer)
                        output.WriteLine(go.Path + ": [" + TextureName(((MeshRenderer)component).sharedMaterial.mainTexture) + "]");
                }
            }
        }

        static string TextureName(Texture texture)
        {
            return texture == null ? "none" : texture.name;
        }

        static void Gesture<T>(string message, object gesture) where T : Component
        {
            foreach (T recognizer in Engine.AllComponents<T>().Where(r => r.gameObject.activeInHierarchy))
                recognizer.gameObject.SendMessage(message, gesture, SendMessageOptions.DontRequireReceiver);
        }

        const int GestureFrames = 8;

        static void Drag(Vector2 start, Vector2 move)
        {
            DragGesture gesture = new DragGesture { Phase = ContinuousGesturePhase.Started, StartPosition = start };
            Gesture<DragRecognizer>("OnDrag", gesture);
            for (int i = 0; i <= GestureFrames; i++)
            {
                gesture.Phase = i < GestureFrames ? ContinuousGesturePhase.Updated : ContinuousGesturePhase.Ended;
                gesture.DeltaMove = i < GestureFrames ? move * (1f / GestureFrames) : Vector2.zero;
                RunFor(0.02f);
                Gesture<DragRecognizer>("OnDrag", gesture);
            }
            RunFor(0.02f);
        }

        static void Pinch(Vector2 position, float delta)
        {
            PinchGesture gesture = new PinchGesture { Position = position, Gap = 100f };
            for (int i = 0; i <= GestureFrames + 1; i++)
            {
                gesture.Phase = i == 0 ? ContinuousGesturePhase.Started : i <= GestureFrames ? ContinuousGesturePhase.Updated : ContinuousGesturePhase.Ended;
                gesture.Delta = delta / GestureFrames;
                Gesture<PinchRecognizer>("OnPinch", gesture);
                RunFor(0.02f);
            }
        }
    }
}
