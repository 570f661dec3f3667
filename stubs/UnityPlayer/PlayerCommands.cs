// Not Unity API: the console player's typed commands (wait, call, show, quit), standing in for the screen and touches.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace UnityPlayer
{
    public static class PlayerCommands
    {
        public const string Help = "commands: wait SECONDS | call PATH METHOD [ARG] | show | quit  (quote a PATH with spaces: \"Main Camera\")";

        public static string Execute(string line)
        {
            List<string> words = Split(line);
            if (words.Count == 0 || words[0].StartsWith("#")) return "";
            switch (words[0])
            {
                case "wait" when words.Count == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float s):
                    PlayerHost.Wait(s);
                    return "";
                case "call" when words.Count >= 3:
                    string arg = words.Count > 3 ? string.Join(" ", words.GetRange(3, words.Count - 3)) : null;
                    PlayerHost.Call(words[1], words[2], arg);
                    return "";
                case "show":
                    return Show();
                case "quit":
                    PlayerHost.QuitRequested = true;
                    return "";
                default:
                    return "unknown command. " + Help;
            }
        }

        private static List<string> Split(string line)
        {
            var words = new List<string>();
            var sb = new StringBuilder();
            bool quoted = false, any = false;
            foreach (char c in line.Trim())
            {
                if (c == '"') { quoted = !quoted; any = true; }
                else if (char.IsWhiteSpace(c) && !quoted) { if (any) words.Add(sb.ToString()); sb.Clear(); any = false; }
                else { sb.Append(c); any = true; }
            }
            if (any) words.Add(sb.ToString());
            return words;
        }

        private static string PathUnder(Transform root, Transform t)
        {
            string path = t.name;
            for (t = t.parent; t != null && t != root; t = t.parent) path = t.name + "/" + path;
            return path;
        }

        // The open UI forms with their active texts and sprites, then the shown entities with their positions, facing, skin texture and last animator trigger.
        private static string Show()
        {
            var sb = new StringBuilder();
            sb.AppendLine($"Time {Time.time:F2}s");
            sb.AppendLine("Forms:");
            foreach (var form in Object.FindObjectsOfType<UnityGameFramework.Runtime.UIForm>())
            {
                sb.AppendLine("  " + form.name);
                foreach (var text in form.GetComponentsInChildren<Text>())
                    if (text.enabled && !string.IsNullOrEmpty(text.text)) sb.AppendLine($"    {PathUnder(form.transform, text.transform)}: {text.text.Replace("\n", " ")}");
                foreach (var image in form.GetComponentsInChildren<Image>())
                    if (image.enabled && image.sprite != null) sb.AppendLine($"    {PathUnder(form.transform, image.transform)}: [{image.sprite.name}]");
            }
            sb.AppendLine("Entities:");
            foreach (var entity in Object.FindObjectsOfType<UnityGameFramework.Runtime.Entity>())
            {
                Texture skin = entity.GetComponentInChildren<Renderer>()?.material.GetTexture("_MainTex");
                // LastTrigger exists only on this Animator stub; Unity's Animator has no such
                // member.
                string trigger = entity.GetComponentInChildren<Animator>()?.LastTrigger;
                sb.AppendLine($"  {entity.name} Id={entity.Id} at {entity.transform.position} facing {entity.transform.forward}" + (skin != null ? $" skin {skin.name}" : "") + (trigger != null ? $" trigger {trigger}" : ""));
            }
            return sb.ToString().TrimEnd();
        }
    }
}
