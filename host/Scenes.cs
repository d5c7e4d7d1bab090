// The scenes, built in code as Unity would load them from the scene files (engine scenes are not written as files):
// each is made as an asset, its fields set, then instantiated, so that Awake and Start run as on a scene load.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Minebreaker.Host
{
    /// <summary>
    /// Builds each named scene as an asset tree of nodes and components, then instantiates it so
    /// the copy's components start as on a scene load.
    /// </summary>
    public static class Scenes
    {
        public const string Intro = "Intro";
        public const string Play = "PlayScenes";
        public const string AdsTest = "AdsTest";

        public static void Build(string name)
        {
            // An unknown name throws ArgumentException before anything is instantiated.
            GameObject scene = GameObject.CreateAsset(name);
            switch (name)
            {
                case Intro:
                    BuildIntro(scene);
                    break;
                case Play:
                    BuildPlay(scene);
                    break;
                case AdsTest:
                    BuildAdsTest(scene);
                    break;
                default:
                    throw new ArgumentException("no scene " + name);
            }
            // Instantiate gives the copy a "(Clone)" suffix, so the name is reset to the plain
            // scene name.
            UnityEngine.Object.Instantiate(scene).name = name;
        }

        static void BuildIntro(GameObject scene)
        {
            // The intro holds a UI root with patch progress labels and a slider, the title, the
            // string loader, ads, the step chain and the bouncing decoration.
            UICamera camera = UIRoot(scene);

            GameObject patch = Node(camera.gameObject, "Patch");
            PatchLoadScene patchLoad = patch.AddComponent<PatchLoadScene>();
            patchLoad._assetDataXmlName = "AssetBundleInfo.xml";
            patchLoad._uiProcessStatus = Label(patch, "ProcessStatus");
            patchLoad._uiLabelLoadPercentage = Label(patch, "LoadPercentage");
            patchLoad._uiSlider = Node(patch, "Slider").AddComponent<UISlider>();

            Title title = Node(scene, "Title").AddComponent<Title>();
            // The title gets the same patch loader that the patch step uses.
            title._patchLoadScene = patchLoad;

            SlLoadXml loadXml = Node(scene, "SlLoadXml").AddComponent<SlLoadXml>();
            // There are no download URLs; the string table comes from one text asset loaded
            // through PrefabReader.
            loadXml.urlList = new string[0];
            loadXml.xmlList = new TextAsset[] { (TextAsset)PrefabReader.LoadAsset("Datas/Xml/string", typeof(TextAsset)) };

            InitAds initAds = Node(scene, "InitAds").AddComponent<InitAds>();
            Node(scene, "StartBanner").AddComponent<StartBanner>();

            StepManager steps = Node(scene, "StepManager").AddComponent<StepManager>();
            var list = new List<Step>();
            // Each AddStep gets the name of the step after it, which is that step's node name, its
            // type name. StepPrepareInit leads to StepVersionCheck, and so on to
            // StepIntroGoNextScene, whose next name is the Play scene, "PlayScenes".
            list.Add(AddStep<StepPrepareInit>(steps, "StepVersionCheck"));
            // The first step's enable list holds the InitAds component.
            list[0]._enableObjects = new BaseMonoObject[] { initAds };
            list.Add(AddStep<StepVersionCheck>(steps, "StepIntroPatch"));
            StepIntroPatch stepPatch = AddStep<StepIntroPatch>(steps, "StepIntroPolicy");
            stepPatch._patchLoadScene = patchLoad;
            list.Add(stepPatch);
            list.Add(AddStep<StepIntroPolicy>(steps, "StepIntroGoogle"));
            StepIntroGoogle stepGoogle = AddStep<StepIntroGoogle>(steps, "StepGameDataLoad");
            // The Google login button sits under the UI camera and starts inactive. It is listed
            // in the Google step's _goActives, and its click calls GoogleLogin on that step.
            GameObject google = Node(camera.gameObject, "GoogleLogin");
            Button(google, stepGoogle, "GoogleLogin");
            google.AddComponent<AnyWindow>();
            google.SetActive(false);
            stepGoogle._goActives = new GameObject[] { google };
            list.Add(stepGoogle);
            list.Add(AddStep<StepGameDataLoad>(steps, "StepIntroAccount"));
            list.Add(AddStep<StepIntroAccount>(steps, "StepIntroGoNextScene"));
            list.Add(AddStep<StepIntroGoNextScene>(steps, Play));
            steps._steps = list.ToArray();
            // The chain starts at the first step added.
            steps._startStep = list[0];

            // The title's decoration: pickaxes bouncing off the screen's edges.
            GameObject deco = Node(scene, "IntroBallAnimation");
            // Walls are centred at x ±410 and y ±690 and are 100 thick, so their inner faces lie
            // at x ±360 and y ±640. That encloses a 720 × 1280 area.
            Wall(deco, -410f, 0f, 100f, 1480f);
            Wall(deco, 410f, 0f, 100f, 1480f);
            Wall(deco, 0f, 690f, 920f, 100f);
            Wall(deco, 0f, -690f, 920f, 100f);
            deco.AddComponent<IntroBallAnimation>()._balls = new Ball[] { IntroBall(deco, -200f, -300f, -30f), IntroBall(deco, 150f, 100f, 120f), IntroBall(deco, 0f, 400f, 250f) };
        }

        static void Wall(GameObject parent, float x, float y, float width, float height)
        {
            GameObject go = Node(parent, "Wall");
            go.tag = "wall";
            // Layer 8 is the value of eLayerMask.Wall.
            go.layer = 8;
            go.transform.localPosition = new Vector3(x, y, 0f);
            go.AddComponent<BoxCollider>().size = new Vector3(width, height, 200f);
        }

        static Ball IntroBall(GameObject parent, float x, float y, float angle)
        {
            GameObject go = Node(parent, "Ball");
            go.transform.localPosition = new Vector3(x, y, 0f);
            // Each ball starts rotated about z by the given angle, and every ball gets speed 300.
            go.transform.localEulerAngles = new Vector3(0f, 0f, angle);
            Ball ball = go.AddComponent<Ball>();
            ball._speed = 300f;
            return ball;
        }

        static void BuildPlay(GameObject scene)
        {
            UICamera camera = UIRoot(scene);
            Node(camera.gameObject, "TopUI").AddComponent<TopUI>();

            // Blocks every touch while shown (PopupClickBlock.Show); hides itself on Awake.
            GameObject block = Node(camera.gameObject, "PopupClickBlock");
            // Depth 29, with a 720 × 1280 collider, the same size as the area the intro walls
            // enclose.
            block.AddComponent<UIPanel>().depth = 29;
            block.AddComponent<BoxCollider>().size = new Vector3(720f, 1280f, 1f);
            block.AddComponent<PopupClickBlock>();
        }

        // The ad plug-in's test screen: its buttons and the texts they fill.
        static void BuildAdsTest(GameObject scene)
        {
            AdsTestCode test = Node(scene, "Canvas").AddComponent<AdsTestCode>();
            SetPrivate(test, "m_text", Text(test.gameObject, "Gem", "Gem  : 0"));
            SetPrivate(test, "m_textCheckVedio", Text(test.gameObject, "CheckVedio", "VedioAds Check : "));
            SetPrivate(test, "m_textCheckPop", Text(test.gameObject, "CheckPop", "PopupAds Check : "));
            // Substring(5) drops the "Press" prefix for the node name, so PressInit gets a node
            // "Init" whose button calls PressInit.
            foreach (string method in new[] { "PressInit", "PressShowBannerAds", "PressHideBannerAds", "PressShowVedioAds", "PressShowPopupAds", "PressCheckReadyVedio", "PressCheckReadyPoupAds" })
                Button(Node(test.gameObject, method.Substring(5)), test, method);
        }

        static UnityEngine.UI.Text Text(GameObject parent, string name, string text)
        {
            UnityEngine.UI.Text t = Node(parent, name).AddComponent<UnityEngine.UI.Text>();
            t.text = text;
            return t;
        }

        // A [SerializeField] private field, as the scene file would set it.
        static void SetPrivate(object target, string field, object value)
        {
            // GetField returns null for a name that is not a non-public instance field, and
            // SetValue then throws NullReferenceException.
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        static UICamera UIRoot(GameObject scene)
        {
            // Creates a "UI Root" node, then "Camera" under it. The camera node gets both a Camera
            // and the UICamera that is returned.
            GameObject camera = Node(Node(scene, "UI Root"), "Camera");
            camera.AddComponent<Camera>();
            return camera.AddComponent<UICamera>();
        }

        static T AddStep<T>(StepManager steps, string next) where T : Step
        {
            // The node takes the step type's name, which is what other steps' _nextStepName refers
            // to, and is inactive from the start.
            GameObject go = Node(steps.gameObject, typeof(T).Name);
            go.SetActive(false);
            T step = go.AddComponent<T>();
            step._nextStepName = next;
            return step;
        }

        public static GameObject Node(GameObject parent, string name)
        {
            GameObject go = GameObject.CreateAsset(name);
            // Passing false keeps the new node's local transform instead of preserving its world
            // position.
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        static UILabel Label(GameObject parent, string name)
        {
            return Node(parent, name).AddComponent<UILabel>();
        }

        static UIButton Button(GameObject go, MonoBehaviour target, string method)
        {
            UIButton button = go.AddComponent<UIButton>();
            // Adds a call to the named method on target to the button's click list.
            button.onClick.Add(new EventDelegate(target, method));
            return button;
        }
    }
}
