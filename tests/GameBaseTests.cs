using UnityEngine;
using Xunit;

public class GameBaseTests
{
    /// <summary>
    /// The parent sits at (10,0,0) with scale 2.
    /// </summary>
    private static Transform MakeParent()
    {
        Transform parent = new GameObject("parent").transform;
        parent.position = new Vector3(10, 0, 0);
        parent.localScale = new Vector3(2, 2, 2);
        return parent;
    }

    /// <summary>
    /// The child has no parent, so its world place equals its local one: (1,2,3) with scale 3.
    /// </summary>
    private static Transform MakeChild()
    {
        Transform child = new GameObject("child").transform;
        child.localPosition = new Vector3(1, 2, 3);
        child.localScale = new Vector3(3, 3, 3);
        return child;
    }

    [Fact]
    public void SetParent_NoneKeepsTheWorldPlace()
    {
        Transform child = MakeChild();
        Help.SetParent(child, MakeParent(), Help.eSetAttachType.NONE);
        Assert.Equal(new Vector3(1, 2, 3), child.position);
        // Local = (world − parent) / scale = ((1−10)/2, 2/2, 3/2) = (−4.5, 1, 1.5).
        Assert.Equal(new Vector3(-4.5f, 1, 1.5f), child.localPosition);
    }

    [Fact]
    public void SetParent_InitResetsTheLocalTransform()
    {
        Transform child = MakeChild();
        Transform parent = MakeParent();
        Help.SetParent(child, parent, Help.eSetAttachType.INIT);
        Assert.Same(parent, child.parent);
        Assert.Equal(Vector3.zero, child.localPosition);
        Assert.Equal(Vector3.one, child.localScale);
        // With local zero, the world place is the parent's own.
        Assert.Equal(new Vector3(10, 0, 0), child.position);
    }

    [Fact]
    public void SetParent_RestoreKeepsTheLocalTransform_AndIsTheDefault()
    {
        Transform a = MakeChild();
        Transform b = MakeChild();
        Help.SetParent(a, MakeParent(), Help.eSetAttachType.RESTORE);
        Help.SetParent(b, MakeParent());
        foreach (Transform t in new[] { a, b })
        {
            Assert.Equal(new Vector3(1, 2, 3), t.localPosition);
            Assert.Equal(new Vector3(3, 3, 3), t.localScale);
            // World = parent + scale · local = (10 + 2·1, 2·2, 2·3) = (12, 4, 6).
            Assert.Equal(new Vector3(12, 4, 6), t.position);
        }
    }

    [Fact]
    public void GetUrl_LocalIsTheDataFolder_PatchIsTheConfiguredPatchUrl()
    {
        // NetConfig.patchUrl is static; it is restored in finally so other tests keep their own.
        string saved = NetConfig.patchUrl;
        try
        {
            NetConfig.patchUrl = "http://127.0.0.1:1/patch/";
            // LOCAL is the persistent data path with a trailing slash.
            Assert.Equal(Application.persistentDataPath + "/", Help.GetUrl(Help.ePathType.LOCAL));
            Assert.Equal("http://127.0.0.1:1/patch/", Help.GetUrl(Help.ePathType.PATCH));
        }
        finally
        {
            NetConfig.patchUrl = saved;
        }
    }

    private class Registered { }
    private class RegisteredChild : Registered { }

    [Fact]
    public void InstanceAvatar_IsKeyedByTheRuntimeType()
    {
        Registered first = new RegisteredChild();
        InstanceAvatar.Add(first);
        Assert.Same(first, InstanceAvatar.Get<RegisteredChild>());
        // Entries are looked up by exact runtime type, so the base type finds nothing.
        Assert.Null(InstanceAvatar.Get<Registered>());

        // Removing by instance removes only the same object that was registered.
        InstanceAvatar.Remove(new RegisteredChild());   // not the registered one: stays
        Assert.Same(first, InstanceAvatar.Get<RegisteredChild>());

        InstanceAvatar.Remove(first);
        Assert.Null(InstanceAvatar.Get<RegisteredChild>());

        InstanceAvatar.Add(first);
        InstanceAvatar.Remove<RegisteredChild>();
        Assert.Null(InstanceAvatar.Get<RegisteredChild>());
    }

    [Fact]
    public void StepManager_MovesBetweenStepsByName_AsStepNextDoes()
    {
        TestGame.Reset();
        GameObject root = new GameObject("Steps");
        // The root is built inactive so the manager wakes only once _steps and _startStep are set.
        root.SetActive(false);
        StepManager manager = root.AddComponent<StepManager>();
        Step first = new GameObject("First").AddComponent<Step>();
        Step second = new GameObject("Second").AddComponent<Step>();
        first.transform.SetParent(root.transform);
        second.transform.SetParent(root.transform);
        first._nextStepName = "Second";
        manager._steps = new Step[] { first, second };
        manager._startStep = first;
        root.SetActive(true);
        // One tick lets the manager enter its start step.
        EngineLoop.Tick(1f / 30f);
        Assert.Same(first, manager.GetCurrStep());

        // An unknown step name leaves the current step unchanged.
        manager.OnNextStep("Nowhere");
        Assert.Same(first, manager.GetCurrStep());

        // Next goes by _nextStepName and deactivates the step it leaves.
        first.Next();
        Assert.Same(second, manager.GetCurrStep());
        Assert.False(first.gameObject.activeSelf);
        Assert.True(second.gameObject.activeSelf);

        // With no start step, the first step asked for is entered.
        GameObject noStart = new GameObject("NoStart");
        noStart.SetActive(false);
        StepManager unstarted = noStart.AddComponent<StepManager>();
        unstarted._steps = new Step[] { first };
        noStart.SetActive(true);
        EngineLoop.Tick(1f / 30f);
        unstarted.OnNextStep("First");
        Assert.Same(first, unstarted.GetCurrStep());
    }
}
