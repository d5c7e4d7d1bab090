// The host's `show`: the screen as text (step, windows top first, colours not white, HUD labels, field objects, banner, sound).
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Minebreaker.Host
{
    public static class Screen
    {
        public static string Show()
        {
            var sb = new StringBuilder();
            StepManager steps = Object.FindObjectOfType<StepManager>();
            Step step = steps != null ? steps.GetCurrStep() : null;
            sb.AppendLine("step: " + (step != null ? step.name : "-"));
            foreach (BaseWindow window in Windows())
            {
                sb.AppendLine("window " + window.name + ":");
                Describe(window.gameObject, sb);
            }
            // Labels and buttons outside windows (such as the intro's patch progress and GoogleLogin).
            foreach (UILabel label in Object.FindObjectsOfType<UILabel>().Where(l => l.gameObject.activeInHierarchy && l.enabled && !IsHud(l) && !string.IsNullOrEmpty(l.text) && OnScreen(l.transform.position)
                && l.GetComponentInParent<BaseWindow>() == null && l.GetComponentInParent<FieldObject>() == null && l.GetComponentInParent<UIButton>() == null))
                sb.AppendLine("label " + label.name + ": " + label.text + Tint(label));
            string buttons = string.Join(" ", Object.FindObjectsOfType<UIButton>().Where(b => b.gameObject.activeInHierarchy && b.GetComponentInParent<BaseWindow>() == null).Select(b => b.name));
            if (buttons.Length > 0)
                sb.AppendLine("buttons: " + buttons);
            var hud = new StringBuilder();
            foreach (UILabel label in Object.FindObjectsOfType<UILabel>().Where(l => IsHud(l)).OrderBy(l => l.name))
                hud.Append(" " + label.name + "=" + label.text);
            if (hud.Length > 0)
                sb.AppendLine("hud:" + hud);
            foreach (FieldObject fo in Object.FindObjectsOfType<FieldObject>().Where(f => OnScreen(f.transform.position)).OrderBy(f => f._pt.y).ThenBy(f => f._pt.x))
                sb.AppendLine("  object " + fo.name + " col " + fo._pt.x + " row " + fo._pt.y + (fo._uiLabelHealth != null ? " hp " + fo._uiLabelHealth.text : ""));
            // The characters (player, hunter, the hunter's monster): position, FSM state, a monster's HP.
            foreach (Character c in Object.FindObjectsOfType<Character>().Where(c => c._fsmMgr._currState != null).OrderBy(c => c.name))
                sb.AppendLine("  character " + c.name + " (" + (int)c.transform.position.x + ", " + (int)c.transform.position.y + ") " + c._fsmMgr._currState._stateName + (c is ExplodeObject ? " hp " + c.GetField<int>("Hp") : ""));
            // While aiming: where the aim line hits, then each reflection shown (more with telescopes).
            foreach (ShotLine aim in Object.FindObjectsOfType<ShotLine>())
                sb.AppendLine("aim:" + string.Concat(aim._goLines.Where(l => l.gameObject.activeSelf).Select(l => " (" + (int)l._hitPos.x + ", " + (int)l._hitPos.y + ")")));
            foreach (IntroBallAnimation deco in Object.FindObjectsOfType<IntroBallAnimation>())
                sb.AppendLine("balls:" + string.Concat(deco._balls.Select(b => " (" + (int)b.transform.position.x + ", " + (int)b.transform.position.y + ")")));
            foreach (UnityEngine.UI.Text text in Object.FindObjectsOfType<UnityEngine.UI.Text>().OrderBy(t => t.name))
                sb.AppendLine("  text " + text.name + ": " + text.text);
            sb.AppendLine("banner: " + (AdService.BannerShown ? "shown" : "hidden"));
            sb.AppendLine(Sound());
            return sb.ToString();
        }

        // The music playing (a source playing its clip; Unity stops a source whose object is off) and the effects played
        // (one-shots) since the last `show`, by the clips' asset names.
        static string Sound()
        {
            AudioSource[] sources = Object.FindObjectsOfType<AudioSource>();
            string music = string.Join(" ", sources.Where(s => s.isPlaying && s.isActiveAndEnabled).Select(s => s.clip.name.Replace("(Clone)", "")));
            string effects = string.Join(" ", sources.SelectMany(s => s.oneShots).Select(c => c.name.Replace("(Clone)", "")).Distinct());
            foreach (AudioSource s in sources)
                s.oneShots.Clear();
            return "sound: music " + (music.Length > 0 ? music : "none") + ", effects " + (effects.Length > 0 ? effects : "none");
        }

        // The open windows, top first: message boxes, popups, windows (as WindowManager keeps them).
        public static List<BaseWindow> Windows()
        {
            var list = new List<BaseWindow>();
            WindowManager wm = Object.FindObjectOfType<WindowManager>();
            if (wm == null)
                return list;
            foreach (string field in new[] { "_msgBoxLIST", "_popupWindowLIST", "_windowLIST" })
            {
                var windows = (List<BaseWindow>)typeof(WindowManager).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(wm);
                list.AddRange(windows.Where(w => w != null && w.gameObject.activeInHierarchy));
            }
            // Popups whose OnWindow does not register them (the lobby, the account popup) are open while active.
            list.AddRange(Object.FindObjectsOfType<BaseWindow>().Where(w => w.gameObject.activeInHierarchy && !list.Contains(w)
                && (w.transform.parent == null || w.transform.parent.GetComponentInParent<BaseWindow>() == null)));
            return list;
        }

        // Pooled floating labels and collected coins are parked far off the screen (y = 100000, x = -100000).
        static bool OnScreen(Vector3 p)
        {
            return Mathf.Abs(p.x) < 5000f && Mathf.Abs(p.y) < 5000f;
        }

        static bool IsHud(UILabel label)
        {
            if (!label.gameObject.activeInHierarchy || label.GetComponentInParent<BaseWindow>() != null || label.GetComponentInParent<FieldObject>() != null)
                return false;
            return label.GetComponents<MonoBehaviour>().Any(c => c.GetType().Name.StartsWith("Label"));
        }

        static void Describe(GameObject root, StringBuilder sb)
        {
            foreach (UIWidget widget in root.GetComponentsInChildren<UIWidget>())
            {
                UILabel label = widget as UILabel;
                UISprite sprite = widget as UISprite;
                if (label != null && label.enabled && label.GetComponent<UIButton>() == null && label.transform.parent.GetComponent<UIButton>() == null && !string.IsNullOrEmpty(label.text))
                    sb.AppendLine("  label " + label.name + ": " + label.text.Replace("\n", " / ") + Tint(label));
                // Sprites the code names (a nation flag, a medal), in place among the labels.
                else if (sprite != null && sprite.enabled && !string.IsNullOrEmpty(sprite.spriteName))
                    sb.AppendLine("  sprite " + sprite.name + ": " + sprite.spriteName + Tint(sprite));
            }
            foreach (UIButton button in root.GetComponentsInChildren<UIButton>())
                sb.AppendLine("  button " + button.name + (button.isEnabled ? "" : " (disabled)") + Caption(button.gameObject));
            foreach (UIToggle toggle in root.GetComponentsInChildren<UIToggle>())
                sb.AppendLine("  toggle " + toggle.name + " " + (toggle.value ? "on" : "off"));
            foreach (UIInput input in root.GetComponentsInChildren<UIInput>())
                sb.AppendLine("  input " + input.name + ": " + input.value);
            foreach (UIScrollBar bar in root.GetComponentsInChildren<UIScrollBar>())
                sb.AppendLine("  scrollbar " + bar.name + " " + bar.value);
        }

        static string Caption(GameObject go)
        {
            UILabel label = go.GetComponentInChildren<UILabel>();
            return label != null && !string.IsNullOrEmpty(label.text) ? " \"" + label.text + "\"" + Tint(label) : "";
        }

        // A widget's colour when it is not white (such as a disabled button's tint).
        static string Tint(UIWidget widget)
        {
            return widget.color != Color.white ? ", colour " + widget.color : "";
        }
    }
}
