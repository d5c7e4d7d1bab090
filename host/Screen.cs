// The host's `show`: the screen as text.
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
            return sb.ToString();
        }
    }
}
