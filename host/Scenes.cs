// The scenes, built in code as Unity would load them from the scene files (engine scenes are not written as files):
// each is made as an asset, its fields set, then instantiated, so that Awake and Start run as on a scene load.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Minebreaker.Host
{
    public static class Scenes
    {
        public const string Intro = "Intro";
        public const string Play = "PlayScenes";

        public static void Build(string name)
        {
            GameObject scene = GameObject.CreateAsset(name);
            switch (name)
            {
                case Intro:
                    BuildIntro(scene);
                    break;
                case Play:
                    BuildPlay(scene);
                    break;
                default:
                    throw new ArgumentException("no scene " + name);
            }
            UnityEngine.Object.Instantiate(scene).name = name;
        }

        static void BuildIntro(GameObject scene)
        {
            UICamera camera = UIRoot(scene);

            GameObject patch = Node(camera.gameObject, "Patch");
            PatchLoadScene patchLoad = patch.AddComponent<PatchLoadScene>();
            patchLoad._assetDataXmlName = "AssetBundleInfo.xml";
            patchLoad._uiProcessStatus = Label(patch, "ProcessStatus");
            patchLoad._uiLabelLoadPercentage = Label(patch, "LoadPercentage");
            patchLoad._uiSlider = Node(patch, "Slider").AddComponent<UISlider>();

            Title title = Node(scene, "Title").AddComponent<Title>();
            title._patchLoadScene = patchLoad;

            SlLoadXml loadXml = Node(scene, "SlLoadXml").AddComponent<SlLoadXml>();
            loadXml.urlList = new string[0];
            loadXml.xmlList = new TextAsset[] { (TextAsset)PrefabReader.LoadAsset("Datas/Xml/string", typeof(TextAsset)) };

            InitAds initAds = Node(scene, "InitAds").AddComponent<InitAds>();
            Node(scene, "StartBanner").AddComponent<StartBanner>();

            StepManager steps = Node(scene, "StepManager").AddComponent<StepManager>();
            var list = new List<Step>();
            list.Add(AddStep<StepPrepareInit>(steps, list, "StepVersionCheck"));
            list[0]._enableObjects = new BaseMonoObject[] { initAds };
            list.Add(AddStep<StepVersionCheck>(steps, list, "StepIntroPatch"));
            StepIntroPatch stepPatch = AddStep<StepIntroPatch>(steps, list, "StepIntroPolicy");
            stepPatch._patchLoadScene = patchLoad;
            list.Add(stepPatch);
            list.Add(AddStep<StepIntroPolicy>(steps, list, "StepIntroGoogle"));
            StepIntroGoogle stepGoogle = AddStep<StepIntroGoogle>(steps, list, "StepGameDataLoad");
            GameObject google = Node(camera.gameObject, "GoogleLogin");
            Button(google, stepGoogle, "GoogleLogin");
            google.SetActive(false);
            stepGoogle._goActives = new GameObject[] { google };
            list.Add(stepGoogle);
            list.Add(AddStep<StepGameDataLoad>(steps, list, "StepIntroAccount"));
            list.Add(AddStep<StepIntroAccount>(steps, list, "StepIntroGoNextScene"));
            list.Add(AddStep<StepIntroGoNextScene>(steps, list, Play));
            steps._steps = list.ToArray();
            steps._startStep = list[0];
        }

        static void BuildPlay(GameObject scene)
        {
            UICamera camera = UIRoot(scene);
            Node(camera.gameObject, "TopUI").AddComponent<TopUI>();
        }

        static UICamera UIRoot(GameObject scene)
        {
            GameObject camera = Node(Node(scene, "UI Root"), "Camera");
            camera.AddComponent<Camera>();
            return camera.AddComponent<UICamera>();
        }

        static T AddStep<T>(StepManager steps, List<Step> list, string next) where T : Step
        {
            GameObject go = Node(steps.gameObject, typeof(T).Name);
            go.SetActive(false);
            T step = go.AddComponent<T>();
            step._nextStepName = next;
            return step;
        }

        public static GameObject Node(GameObject parent, string name)
        {
            GameObject go = GameObject.CreateAsset(name);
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
            button.onClick.Add(new EventDelegate(target, method));
            return button;
        }
    }
}
