using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EngineCoreTests
{
    static readonly List<string> Log = new List<string>();

    class Probe : MonoBehaviour
    {
        void Awake() { Log.Add("Awake"); }
        void OnEnable() { Log.Add("OnEnable"); }
        void Start() { Log.Add("Start"); }
        void Update() { Log.Add("Update"); }
        void OnDisable() { Log.Add("OnDisable"); }
        void OnDestroy() { Log.Add("OnDestroy"); }
    }

    class Done
    {
        public bool isDone { get; set; }
    }

    class Runner : MonoBehaviour
    {
        public Done done = new Done();

        public IEnumerator Steps()
        {
            Log.Add("a");
            yield return null;
            Log.Add("b");
            yield return new WaitForSeconds(1f);
            Log.Add("c");
            yield return Inner();
            Log.Add("e");
            yield return done;
            Log.Add("f");
        }

        IEnumerator Inner()
        {
            Log.Add("d");
            yield return null;
        }
    }

    [System.Serializable]
    public class Slot
    {
        public Transform target;
        public int count;
    }

    class Holder : MonoBehaviour
    {
        public GameObject child;
        public Transform outside;
        [SerializeField] List<Slot> slots = new List<Slot>();
        [System.NonSerialized] public int skipped = 5;

        public List<Slot> Slots { get { return slots; } }
    }

    [Fact]
    public void MessagesRunInUnityOrder()
    {
        EngineLoop.Reset();
        Log.Clear();
        GameObject go = new GameObject("probe");
        Probe p = go.AddComponent<Probe>();
        Assert.Equal(new[] { "Awake", "OnEnable" }, Log);
        EngineLoop.Tick(0.1f);
        Assert.Equal(new[] { "Awake", "OnEnable", "Start", "Update" }, Log);
        Log.Clear();
        Object.Destroy(go);
        Assert.True(go != null);
        EngineLoop.Tick(0.1f);
        Assert.Equal(new[] { "Update", "OnDisable", "OnDestroy" }, Log);
        Assert.True(go == null);
        Assert.True(p == null);
        Assert.False(go);
    }

    [Fact]
    public void InactiveObjectWakesOnSetActive()
    {
        EngineLoop.Reset();
        Log.Clear();
        GameObject go = new GameObject("probe");
        go.SetActive(false);
        go.AddComponent<Probe>();
        Assert.Empty(Log);
        go.SetActive(true);
        Assert.Equal(new[] { "Awake", "OnEnable" }, Log);
        go.SetActive(false);
        Assert.Equal("OnDisable", Log[2]);
    }

    [Fact]
    public void CoroutinesWaitForNullSecondsNestedAndIsDone()
    {
        EngineLoop.Reset();
        Log.Clear();
        Runner r = new GameObject("runner").AddComponent<Runner>();
        r.StartCoroutine(r.Steps());
        Assert.Equal("a", string.Concat(Log));
        EngineLoop.Tick(0.5f);
        Assert.Equal("ab", string.Concat(Log));
        EngineLoop.Tick(0.5f);
        Assert.Equal("ab", string.Concat(Log));
        EngineLoop.Tick(0.5f);
        Assert.Equal("abcd", string.Concat(Log));
        EngineLoop.Tick(0.1f);
        EngineLoop.Tick(0.1f);
        Assert.Equal("abcde", string.Concat(Log));
        r.done.isDone = true;
        EngineLoop.Tick(0.1f);
        Assert.Equal("abcdef", string.Concat(Log));
    }

    [Fact]
    public void InstantiateRemapsReferencesInsideTheHierarchy()
    {
        EngineLoop.Reset();
        GameObject outside = new GameObject("outside");
        GameObject prefab = new GameObject("prefab");
        GameObject child = new GameObject("child");
        child.transform.SetParent(prefab.transform);
        Holder h = prefab.AddComponent<Holder>();
        h.child = child;
        h.outside = outside.transform;
        h.Slots.Add(new Slot { target = child.transform, count = 3 });
        h.skipped = 9;

        Holder c = Object.Instantiate(h);
        Assert.Equal("prefab(Clone)", c.name);
        Assert.NotSame(h, c);
        Assert.Same(c.transform.GetChild(0).gameObject, c.child);
        Assert.Same(outside.transform, c.outside);
        Assert.NotSame(h.Slots[0], c.Slots[0]);
        Assert.Same(c.transform.GetChild(0), c.Slots[0].target);
        Assert.Equal(3, c.Slots[0].count);
        Assert.Equal(5, c.skipped);
    }

    [Fact]
    public void TransformComposesThroughRotatedScaledParent()
    {
        EngineLoop.Reset();
        Transform parent = new GameObject("parent").transform;
        parent.position = new Vector3(10f, 0f, 0f);
        parent.localEulerAngles = new Vector3(0f, 0f, 90f);
        parent.localScale = new Vector3(2f, 2f, 2f);
        Transform child = new GameObject("child").transform;
        child.SetParent(parent, false);
        child.localPosition = new Vector3(1f, 0f, 0f);
        child.localScale = new Vector3(3f, 3f, 3f);

        Assert.True(Vector3.Distance(new Vector3(10f, 2f, 0f), child.position) < 1e-4f);
        Assert.True(Vector3.Distance(new Vector3(-1f, 0f, 0f), child.up) < 1e-4f);
        Assert.True(Mathf.Abs(child.eulerAngles.z - 90f) < 1e-3f);
        Assert.Equal(new Vector3(6f, 6f, 6f), child.lossyScale);

        child.SetParent(null, true);
        Assert.True(Vector3.Distance(new Vector3(10f, 2f, 0f), child.localPosition) < 1e-4f);
        child.up = Vector3.down;
        Assert.True(Vector3.Distance(Vector3.down, child.up) < 1e-4f);
    }
}
