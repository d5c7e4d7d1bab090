// The host's `show`: the screen as text (step, windows top first, HUD labels, field objects, banner).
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
                Describe(window.gameObject, sb, null);
            }
            var hud = new StringBuilder();
            foreach (UILabel label in Object.FindObjectsOfType<UILabel>().Where(l => IsHud(l)).OrderBy(l => l.name))
                hud.Append(" " + label.name + "=" + label.text);
            if (hud.Length > 0)
                sb.AppendLine("hud:" + hud);
            foreach (FieldObject fo in Object.FindObjectsOfType<FieldObject>().OrderBy(f => f._pt.y).ThenBy(f => f._pt.x))
                sb.AppendLine("  object " + fo.name + " col " + fo._pt.x + " row " + fo._pt.y + (fo._uiLabelHealth != null ? " hp " + fo._uiLabelHealth.text : ""));
            sb.AppendLine("banner: " + (AdService.BannerShown ? "shown" : "hidden"));
            return sb.ToString();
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
            return list;
        }

        static bool IsHud(UILabel label)
        {
            if (!label.gameObject.activeInHierarchy || label.GetComponentInParent<BaseWindow>() != null || label.GetComponentInParent<FieldObject>() != null)
                return false;
            return label.GetComponents<MonoBehaviour>().Any(c => c.GetType().Name.StartsWith("Label"));
        }

        public static void Describe(GameObject root, StringBuilder sb, string indent)
        {
            foreach (UILabel label in root.GetComponentsInChildren<UILabel>())
            {
                if (label.GetComponent<UIButton>() == null && label.transform.parent.GetComponent<UIButton>() == null && !string.IsNullOrEmpty(label.text))
                    sb.AppendLine("  label " + label.name + ": " + label.text.Replace("\n", " / "));
            }
            foreach (UIButton button in root.GetComponentsInChildren<UIButton>())
                sb.AppendLine("  button " + button.name + (button.isEnabled ? "" : " (disabled)") + Caption(button.gameObject));
            foreach (UIToggle toggle in root.GetComponentsInChildren<UIToggle>())
                sb.AppendLine("  toggle " + toggle.name + " " + (toggle.value ? "on" : "off"));
            foreach (UIInput input in root.GetComponentsInChildren<UIInput>())
                sb.AppendLine("  input " + input.name + ": " + input.value);
        }

        static string Caption(GameObject go)
        {
            UILabel label = go.GetComponentInChildren<UILabel>();
            return label != null && !string.IsNullOrEmpty(label.text) ? " \"" + label.text + "\"" : "";
        }
    }
}
