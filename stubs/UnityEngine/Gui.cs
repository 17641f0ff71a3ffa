// Stand-in for Unity's immediate-mode GUI: buttons take the frame's click, the text field takes the
// frame's keys at its caret, and everything drawn is recorded for the host's screen command.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum EventType { Repaint, KeyDown, MouseDown, Used }

    public class Event
    {
        public EventType type = EventType.Repaint;
        public string keyCode = string.Empty;
        public char character;
        public Vector2 mousePosition;

        public static Event current { get; internal set; } = new Event();

        public static Event KeyboardEvent(string key) => new Event { type = EventType.KeyDown, keyCode = key.ToLowerInvariant() };

        public override bool Equals(object o) => o is Event e && e.type == type && (type != EventType.KeyDown || e.keyCode == keyCode);
        public override int GetHashCode() => keyCode.GetHashCode();
        public void Use() => type = EventType.Used;
    }

    public class GUIStyle { }

    public class TextEditor
    {
        public int pos, selectPos;
    }

    public static class GUIUtility
    {
        static Dictionary<int, object> states = new Dictionary<int, object>();
        public static int keyboardControl;

        public static object GetStateObject(Type type, int controlID)
        {
            if (!states.TryGetValue(controlID, out object state) || state.GetType() != type)
                states[controlID] = state = Activator.CreateInstance(type);
            return state;
        }

        internal static void Clear()
        {
            states.Clear();
            keyboardControl = 0;
        }
    }

    public static class GUI
    {
        static Vector2 offset;
        static Stack<Vector2> groups = new Stack<Vector2>();
        static int controls;
        static string nextName;
        static Dictionary<string, (int id, int length)> named = new Dictionary<string, (int, int)>();
        public static Color contentColor = Color.white;

        internal static void Reset()
        {
            controls = 0;
            named.Clear();
            groups.Clear();
            offset = new Vector2(0, 0);
        }

        static Rect Screen(Rect r) => new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height);
        static void Record(string kind, Rect r, string content) => Engine.drawn.Add(kind + " " + Screen(r) + " " + content);

        /// <summary>
        /// The click is taken on the MouseDown event itself; Unity's GUI.Button returns true only
        /// when the mouse is released over it.
        /// </summary>
        static bool Clicked(Rect r)
        {
            Event e = Event.current;
            if (e.type != EventType.MouseDown || !Screen(r).Contains(e.mousePosition)) return false;
            e.Use();
            return true;
        }

        /// <summary>
        /// The style argument is ignored in this stub, here and in TextField.
        /// </summary>
        public static bool Button(Rect r, string text, GUIStyle style = null)
        {
            Record("Button", r, text);
            return Clicked(r);
        }

        public static bool Button(Rect r, Texture image, GUIStyle style = null) => Button(r, image?.name, style);
        public static void Label(Rect r, string text) => Record("Label", r, text);
        public static void Box(Rect r, string text) => Record("Box", r, text);
        public static void DrawTexture(Rect r, Texture image) => Record("Texture", r, image.name + " " + image.width + "x" + image.height);

        /// <summary>
        /// Only records the text and returns it unchanged, so no typing reaches it in this stub;
        /// Unity's TextArea is editable like TextField.
        /// </summary>
        public static string TextArea(Rect r, string text)
        {
            Record("TextArea", r, text);
            return text;
        }

        public static void BeginGroup(Rect r)
        {
            groups.Push(offset);
            offset = new Vector2(offset.x + r.x, offset.y + r.y);
        }

        public static void EndGroup() => offset = groups.Pop();
        public static void SetNextControlName(string name) => nextName = name;

        public static void FocusControl(string name)
        {
            if (named.TryGetValue(name, out var control) && GUIUtility.keyboardControl != control.id) Focus(control.id, control.length);
        }

        // Focus puts the caret at the end of the text.
        static void Focus(int id, int length)
        {
            GUIUtility.keyboardControl = id;
            TextEditor editor = (TextEditor)GUIUtility.GetStateObject(typeof(TextEditor), id);
            editor.pos = editor.selectPos = length;
        }

        public static string TextField(Rect r, string text, int maxLength = int.MaxValue, GUIStyle style = null)
        {
            int id = ++controls;
            text ??= string.Empty;
            if (nextName != null) named[nextName] = (id, text.Length);
            nextName = null;
            if (Clicked(r)) Focus(id, text.Length);
            Event e = Event.current;
            if (GUIUtility.keyboardControl == id)
            {
                TextEditor editor = (TextEditor)GUIUtility.GetStateObject(typeof(TextEditor), id);
                editor.pos = Math.Clamp(editor.pos, 0, text.Length);
                if (e.type == EventType.KeyDown)
                {
                    bool used = true;
                    if (e.keyCode == "backspace") { if (editor.pos > 0) text = text.Remove(--editor.pos, 1); }
                    else if (e.keyCode == "left") editor.pos = Math.Max(0, editor.pos - 1);
                    else if (e.keyCode == "right") editor.pos = Math.Min(text.Length, editor.pos + 1);
                    else if (e.character >= ' ' && text.Length < maxLength) text = text.Insert(editor.pos++, e.character.ToString());
                    else used = false;
                    if (used)
                    {
                        editor.selectPos = editor.pos;
                        e.Use();
                    }
                }
                return Shown(r, text, editor.pos);
            }
            Record("TextField", r, text);
            return text;
        }

        static string Shown(Rect r, string text, int caret)
        {
            Record("TextField", r, text.Insert(caret, "|"));
            return text;
        }
    }
}
