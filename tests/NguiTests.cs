// NGUI stand-in rules the UI jobs rest on: disabled buttons, stored handler arguments, toggle onChange.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class NguiTests
{
    class Receiver : MonoBehaviour
    {
        public int clicks;
        public int got;
        public List<bool> changes = new List<bool>();

        void Hit()
        {
            clicks++;
        }

        void Take(int value)
        {
            got = value;
        }

        void Changed()
        {
            changes.Add(UIToggle.current.value);
        }
    }

    readonly Receiver _receiver;

    public NguiTests()
    {
        EngineLoop.Reset();
        _receiver = new GameObject("Receiver").AddComponent<Receiver>();
    }

    UIButton Button(string method)
    {
        GameObject go = new GameObject("Btn");
        go.AddComponent<BoxCollider>();
        UIButton button = go.AddComponent<UIButton>();
        button.onClick.Add(new EventDelegate(_receiver, method));
        return button;
    }

    [Fact]
    public void DisabledButtonRunsNoHandler()
    {
        UIButton button = Button("Hit");

        button.isEnabled = false;
        UICamera.Click(button.gameObject);
        button.OnClick();
        Assert.Equal(0, _receiver.clicks);

        button.isEnabled = true;
        UICamera.Click(button.gameObject);
        Assert.Equal(1, _receiver.clicks);
    }

    [Fact]
    public void HandlerGetsItsStoredIntArgument()
    {
        UIButton buy = Button("Take");
        buy.onClick[0].arg = "1000000";

        UICamera.Click(buy.gameObject);

        Assert.Equal(1000000, _receiver.got);
    }

    [Fact]
    public void ToggleOnChangeRunsWhenItsValueChanges()
    {
        UIToggle toggle = new GameObject("Toggle").AddComponent<UIToggle>();
        toggle.onChange.Add(new EventDelegate(_receiver, "Changed"));
        EngineLoop.Tick(1f / 30f);

        toggle.value = false;
        UICamera.Click(toggle.gameObject);
        toggle.value = true;

        // Once for the starting state at Start (as NGUI), then once for the tap; setting the same value runs nothing.
        Assert.Equal(new List<bool> { false, true }, _receiver.changes);
    }
}
