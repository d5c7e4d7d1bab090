/*
 * Buff that lets the player destroy one brick by tapping it. OnEnter charges the cost, disables
 * shot dragging, takes an EventCountManager lock, moves to the use-item step and enables the
 * component so Update starts watching for a release. A released tap that hits a brick spawns a
 * hammer effect. When that effect calls back, the brick's FieldObject acts, dragging returns and
 * the lock is released. Reset also drops the lock and disables the component.
 */
using UnityEngine;

public class BuffBlockDestroy : BaseMonoObject
{
    public Camera _camera;
    public Transform _lineStart;
    public Transform _lineEnd;

    public UILabel _uiLabelCost;
    public UIButton _uiBtn;

    public string _useEnterStepName = "StepUseItem";

    protected void Start()
    {
        var xml = Singleton<XmlManager>.Instance.GetXml("Buff");
        var cost = xml.GetInt("BuffBlockDestroy", "Cost");
        _uiLabelCost.text = Help.NumLabel(cost);

        if (null == _camera)
        {
            // Without an assigned camera, the camera of the scene's UICamera is used.
            _camera = Object.FindObjectOfType<UICamera>().GetComponent<Camera>();
        }

        // Disabled until OnEnter, so taps do nothing before the buff is bought.
        enabled = false;
    }

    protected void Update()
    {
        // StepUseItem에서만 동작.
        if(Input.GetMouseButtonUp(0))
        {
            // Start and end share the tap's x and y and differ only in z, spanning the depth from
            // _lineStart to _lineEnd.
            var start = _camera.ScreenToWorldPoint(Input.mousePosition);
            start.z = _lineStart.position.z;

            var end = start;
            end.z = _lineEnd.position.z;

            var hit = new RaycastHit();
            // The mask 1 << 8 limits the ray to layer 8.
            if (Physics.Raycast(start, (end - start).normalized, out hit, (end - start).magnitude, 1 << 8))
            {
                if(hit.collider.tag == "brick")
                {
                    var effect = BaseInstance<EffectManager>.Instance.Create("hammer_boomb");
                    effect.transform.position = hit.collider.transform.position;
                    var call = effect.GetComponent<CallMethod>();
                    call.callback = Callback;
                    call.param = hit.collider;
                    // Disabling here allows one brick per use; the callback finishes the action
                    // after the effect runs.
                    enabled = false;
                }
            }
        }
    }

    protected void Callback(object o)
    {
        var col = (Collider)o;
        // The brick's FieldObject may sit on a parent of the collider.
        col.GetComponentInParent<FieldObject>().OnAction();

        BaseInstance<ShotDrag>.Instance.On(true);
        BaseInstance<EventCountManager>.Instance.RemoveLock(this);
    }

    public override void Reset()
    {
        enabled = false;
        BaseInstance<EventCountManager>.Instance.RemoveLock(this);
    }

    public override bool IsEnable
    {
        get
        {
            return _uiBtn.isEnabled;
        }

        set
        {
            _uiBtn.isEnabled = value;
        }
    }

    public override void OnEnter()
    {
        if(false == IsEnable)
        {
            return;
        }

        var gameInfo = MonoSingleton<GameInfo>.Instance;
        var xml = Singleton<XmlManager>.Instance.GetXml("Buff");
        var name = "BuffBlockDestroy";
        var costName = xml.GetString(name, "CostName");

        var itemCount = MonoSingleton<ItemManager>.Instance.ItemCount(costName);
        var cost = xml.GetInt(name, "Cost");
        if (itemCount < cost)
        {
            var msgBox = MsgBox.Create(1001008, BaseInstance<TopUI>.Instance.transform);
            return;
        }

        MonoSingleton<ItemManager>.Instance.SetItem(costName, itemCount - cost, true);
        enabled = true;
        BaseInstance<ShotDrag>.Instance.On(false);
        BaseInstance<EventCountManager>.Instance.Lock(this);

        BaseInstance<StepManager>.Instance.OnNextStep(_useEnterStepName);
    }
}
