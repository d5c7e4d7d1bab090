using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class EnginePhysicsTests
{
    private static BoxCollider MakeBox(Vector3 position, Vector3 size, float angleZ = 0f, int layer = 8)
    {
        GameObject go = new GameObject("box");
        go.layer = layer;
        go.transform.position = position;
        go.transform.eulerAngles = new Vector3(0f, 0f, angleZ);
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        return box;
    }

    private static void AssertNear(Vector3 expected, Vector3 actual)
    {
        Assert.True((expected - actual).magnitude < 1e-3f, "expected " + expected + " got " + actual);
    }

    [Fact]
    public void Raycast_HitsTheNearFace()
    {
        EngineLoop.Reset();
        BoxCollider box = MakeBox(new Vector3(100f, 0f, 0f), new Vector3(20f, 20f, 20f));
        MakeBox(new Vector3(200f, 0f, 0f), new Vector3(20f, 20f, 20f));

        Assert.True(Physics.Raycast(Vector3.zero, Vector3.right, out RaycastHit hit, 500f, 1 << 8));
        Assert.Same(box, hit.collider);
        AssertNear(new Vector3(90f, 0f, 0f), hit.point);
        AssertNear(Vector3.left, hit.normal);
        Assert.Equal(90f, hit.distance, 3);
        Assert.False(Physics.Raycast(Vector3.zero, Vector3.right, out hit, 89f, 1 << 8));
        Assert.Equal(2, Physics.RaycastAll(Vector3.zero, Vector3.right, 500f, 1 << 8).Length);
    }

    [Fact]
    public void Raycast_UsesTheBoxRotation()
    {
        EngineLoop.Reset();
        MakeBox(Vector3.zero, new Vector3(2f, 2f, 2f), 45f);

        Assert.True(Physics.Raycast(new Vector3(-10f, 0.5f, 0f), Vector3.right, out RaycastHit hit, 100f, 1 << 8));
        float s = Mathf.Sqrt(0.5f);
        AssertNear(new Vector3(-s, s, 0f), hit.normal);
        Assert.Equal(10f + 0.5f - Mathf.Sqrt(2f), hit.distance, 3);
    }

    [Fact]
    public void Raycast_SkipsOtherLayersDisabledCollidersAndInactiveObjects()
    {
        EngineLoop.Reset();
        BoxCollider box = MakeBox(new Vector3(100f, 0f, 0f), new Vector3(20f, 20f, 20f), 0f, 9);

        Assert.False(Physics.Raycast(Vector3.zero, Vector3.right, out RaycastHit hit, 500f, 1 << 8));
        Assert.True(Physics.Raycast(Vector3.zero, Vector3.right, out hit, 500f, 1 << 9));
        box.enabled = false;
        Assert.False(Physics.Raycast(Vector3.zero, Vector3.right, out hit, 500f, 1 << 9));
        box.enabled = true;
        box.gameObject.SetActive(false);
        Assert.False(Physics.Raycast(Vector3.zero, Vector3.right, out hit, 500f, 1 << 9));
    }

    [Fact]
    public void CastsStartingInsideABox_SkipItButSphereCastAllReportsItAtZero()
    {
        EngineLoop.Reset();
        BoxCollider box = MakeBox(Vector3.zero, new Vector3(20f, 20f, 20f));

        Assert.False(Physics.Raycast(Vector3.zero, Vector3.right, out RaycastHit hit, 500f, 1 << 8));
        Assert.False(Physics.SphereCast(new Ray(new Vector3(-12f, 0f, 0f), Vector3.right), 5f, out hit, 500f, 1 << 8));
        RaycastHit[] all = Physics.SphereCastAll(new Vector3(-12f, 0f, 0f), 5f, Vector3.right, 500f, 1 << 8);
        Assert.Single(all);
        Assert.Same(box, all[0].collider);
        Assert.Equal(0f, all[0].distance);
    }

    [Fact]
    public void SphereCast_StopsTheCentreOneRadiusOffTheFace_AndThenPassesOn()
    {
        EngineLoop.Reset();
        MakeBox(new Vector3(0f, 100f, 0f), new Vector3(200f, 20f, 20f));
        Vector3 start = new Vector3(10f, 0f, 0f);
        Vector3 dir = new Vector3(1f, 1f, 0f).normalized;

        Assert.True(Physics.SphereCast(new Ray(start, dir), 30f, out RaycastHit hit, 1000f, 256));
        AssertNear(Vector3.down, hit.normal);
        Assert.Equal(60f * Mathf.Sqrt(2f), hit.distance, 2);
        AssertNear(new Vector3(70f, 90f, 0f), hit.point);
        AssertNear(start + dir * hit.distance, hit.point + hit.normal * 30f);
        // Touching at the start counts as overlapping, as Unity: the pass-through "Object" rests on it.
        Assert.False(Physics.SphereCast(new Ray(start + dir * hit.distance, dir), 30f, out hit, 1000f, 256));
    }

    public class AnimationProbe : MonoBehaviour
    {
        public List<string> states = new List<string>();

        void OnState(string state)
        {
            states.Add(state + "@" + Time.time.ToString("0.00"));
        }
    }

    [Fact]
    public void Animation_SendsEachEventAtItsTime_TheLastAtTheEnd()
    {
        EngineLoop.Reset();
        GameObject go = new GameObject("brick");
        AnimationProbe probe = go.AddComponent<AnimationProbe>();
        Animation ani = go.AddComponent<Animation>();
        ani.clips = new[]
        {
            new AnimationClip { name = "idle", length = 1f },
            new AnimationClip
            {
                name = "death", length = 1f,
                events = new[]
                {
                    new AnimationEvent { time = 0.5f, functionName = "OnState", stringParameter = "half" },
                    new AnimationEvent { time = 1f, functionName = "OnState", stringParameter = "addobject" }
                }
            }
        };

        Assert.Null(ani["hit"]);
        Assert.True(ani.Play("death"));
        for (int i = 0; i < 3; i++)
        {
            EngineLoop.Tick(0.25f);
        }
        Assert.Equal(new[] { "half@0.50" }, probe.states);
        Assert.True(ani.isPlaying);
        EngineLoop.Tick(0.25f);
        Assert.Equal(new[] { "half@0.50", "addobject@1.00" }, probe.states);
        Assert.False(ani.isPlaying);
    }

    [Fact]
    public void BundleFromWww_LoadsItsListedTextAssetsByNameOrPath()
    {
        string root = Path.Combine(Path.GetTempPath(), "minebreaker-bundle-test");
        Directory.CreateDirectory(Path.Combine(root, "Datas", "Xml"));
        File.WriteAllText(Path.Combine(root, "Datas", "Xml", "StageLevel.xml"), "\uFEFF<root/>");
        File.WriteAllText(Path.Combine(root, "xml.bundle"), "Datas/Xml/StageLevel.xml\nDatas/Sound/hit.wav\n");
        string dataPath = Application.dataPath;
        try
        {
            Application.dataPath = root;
            WWW www = new WWW("file://" + Path.Combine(root, "xml.bundle"));
            Assert.True(www.isDone);
            Assert.Null(www.error);
            AssetBundle bundle = www.assetBundle;

            TextAsset text = (TextAsset)bundle.LoadAsset("Assets/Datas/Xml/StageLevel.xml", typeof(TextAsset));
            Assert.Equal("StageLevel", text.name);
            Assert.Equal("<root/>", text.text);
            Assert.Same(text, bundle.LoadAssetAsync("stagelevel").asset);
            Assert.Same(text, bundle.mainAsset);
            Assert.Null(bundle.LoadAsset("Datas/Xml/StageLevel.xml", typeof(GameObject)));
            Assert.Equal("hit", bundle.LoadAsset("Assets/Datas/Sound/hit.wav", typeof(AudioClip)).name);
            Assert.NotNull(new WWW("file://" + Path.Combine(root, "missing.bundle")).error);
        }
        finally
        {
            Application.dataPath = dataPath;
            Directory.Delete(root, true);
        }
    }
}
