/*
 * Runs a scrolling mini game in which the equipped character meets spawned objects, damages them
 * and earns coins. Update drives OnUpdate only in the drag, item, play and blick_down progresses.
 * OnUpdate moves from None to Walk and then spawns objects on a random timer read from the
 * ExplodeManager XML document. Each spawned object is stored in _explodeObject, which blocks
 * further spawns until DefeatExplodeObject or OnLeave destroys it. AttackHitToObject damages the
 * current object, and a defeat pays coins through a child ComponentCoin that Start creates, so
 * Start must run before OnCoin.
 */
using UnityEngine;

public class ExplodeManager : BaseManager<ExplodeManager>
{
    public enum eExplodeState
    {
        None = 0,
        Walk,
        Attack,
        Get,

        Max,
    }

    /// <summary>
    /// Spawns left before a refill. Each expired spawn timer decrements it, and a stage level
    /// change refills it from the XML instead.
    /// </summary>
    protected int _remainHunterCount = 1;
    public int RemainHunterCount { get { return _remainHunterCount; } set { _remainHunterCount = value; } }
    protected int _currLevel = 1;
    public int CurrLevel { set { _currLevel = value; } }

    /// <summary>
    /// Coin value of the last chosen object type, read by OnCoin.
    /// </summary>
    protected int _baseCoin = 20;

    /// <summary>
    /// Progress per second along the create-to-end path, where 1.0 is the full path; Start computes
    /// it from the first background.
    /// </summary>
    protected float _speed = 1.0f;

    protected float _createTime = 5.0f;
    protected float _attackTime;
    /// <summary>
    /// Normalized 0 to 1 position of the current object between _createPos and _endPos.
    /// </summary>
    protected float _movedTime;

    /// <summary>
    /// Stored as an int and cast back to eExplodeState in OnUpdate.
    /// </summary>
    protected int _explodeState = (int)eExplodeState.None;
    protected int _nextState = (int)eExplodeState.None;

    protected ObjectComponent _coinComponent;

    public BaseMonoObject[] _backgrounds;
    public ExplodeCharacter _explodeCharacter;
    public Transform _charPos;
    public ExplodeObject _explodeObject;
    public Transform _createPos;
    public Transform _endPos;
    public Transform _left;
    public Transform _right;

    /// <summary>
    /// GetObjectGeneratePosition reads entries 0 and 1, so at least two positions must be assigned.
    /// </summary>
    public Transform[] _generatePositions = new Transform[0];

    public eStageProgress[] _noDamageProgress = new eStageProgress[]
    {
        eStageProgress.title,
        eStageProgress.result,
        eStageProgress.end,
    };

    // Use this for initialization
    void Start()
    {
        if (0 < _backgrounds.Length)
        {
            // Example: a background x scale of 10 over a path length of 5 gives 2, and an offset
            // speed of 0.25 makes _speed 0.5, so an object takes 2 seconds to cross.
            _speed = _backgrounds[0].transform.localScale.x / (_endPos.localPosition - _createPos.localPosition).magnitude;
            _speed *= _backgrounds[0].GetComponent<TextureScroll>()._offsetSpeed;
        }

        // The coin component sits on a child of this manager, so it goes away when OnLeave
        // destroys the manager's object.
        GameObject coinObject = new GameObject("Coin");
        _coinComponent = coinObject.AddComponent<ComponentCoin>();
        Help.SetParent(coinObject.transform, this.transform, Help.eSetAttachType.INIT);

        Init();
    }

    // Update is called once per frame
    void Update()
    {
        switch (MonoSingleton<GameInfo>.Instance._progress)
        {
            case eStageProgress.drag:
            case eStageProgress.item:
            case eStageProgress.play:
            case eStageProgress.blick_down:
                OnUpdate();
                break;
        }
    }

    public override void Init()
    {
        Reset();
    }

    public override void Reset()
    {
        // With no equipped character index nothing is loaded, and the level and hunter count keep
        // their previous values.
        if (0 == MonoSingleton<GameInfo>.Instance.EquipCharIndex)
            return;

        string assetPath = Singleton<XmlManager>.Instance.GetXml("AssetPath", string.Empty).GetString(ExplodeCharacter.GetAssetName(MonoSingleton<GameInfo>.Instance.EquipCharIndex), Static._data);
        var asset = Singleton<ResourceLoader>.Instance.GetAsset<GameObject>(assetPath);

        Help.SetParent(asset.transform, _charPos, Help.eSetAttachType.RESTORE);
        _explodeCharacter = asset.GetComponent<ExplodeCharacter>();
        _explodeCharacter.Index = MonoSingleton<GameInfo>.Instance.EquipCharIndex;
        _explodeCharacter.Init();

        _currLevel = MonoSingleton<GameInfo>.Instance.StageLevel;
        _remainHunterCount = Singleton<XmlManager>.Instance.GetXml("ExplodeManager", string.Empty).GetInt("tween stage level hunter count", Static._data);
    }

    public override void OnUpdate()
    {
        switch ((eExplodeState)_explodeState)
        {
            // First frame of play: draw a spawn delay and start patrolling. The null check covers
            // the case where Reset skipped loading the character.
            case eExplodeState.None:
                GenerateCreateTime();
                _explodeState = (int)eExplodeState.Walk;
                _nextState = (int)eExplodeState.Walk;

                if (null != _explodeCharacter)
                    _explodeCharacter.OnState("patrol");

                break;
            case eExplodeState.Walk:
                // Walk calls this every frame; CreateExplodeObject itself waits for the timer and
                // for the previous object to be gone.
                CreateExplodeObject();
                break;
            case eExplodeState.Attack:
                break;
        }
    }

    public void NextState()
    {

    }

    public override void OnLeave()
    {
        if (null != _explodeCharacter)
        {
            GameObject.Destroy(_explodeCharacter.gameObject);
            _explodeCharacter = null;
        }

        if(null != _explodeObject)
        {
            GameObject.Destroy(_explodeObject.gameObject);
            _explodeObject = null;
        }

        GameObject.Destroy(this.gameObject);
    }

    public void DefeatExplodeObject(ExplodeObject obj)
    {
        // Only the current object counts, so a stale reference is ignored and pays no coins.
        if (_explodeObject == obj)
        {
            GameObject.Destroy(_explodeObject.gameObject);

            _explodeObject = null;
            GenerateCreateTime();

            _explodeCharacter.OnState("patrol");
            _explodeState = (int)eExplodeState.Walk;

            OnCoin();
        }
    }

    public void AttackHitToObject(float damage)
    {
        // Damage is dropped entirely during the title, result and end progresses.
        foreach (var state in _noDamageProgress)
            if (MonoSingleton<GameInfo>.Instance._progress == state)
                return;

        if(null != _explodeObject)
        {
            string state = "hit";
            int hp = _explodeObject.GetField<int>("Hp");
            // Damage is truncated to an int before subtraction: hp 10 hit by 12.7 becomes -2, is
            // clamped to 0 and switches to death.
            hp -= (int)damage;

            if(0 >= hp)
            {
                hp = 0;
                state = "death";

                // The killing hit sets the character to idle; the object is not destroyed here,
                // only put into its death state.
                _explodeCharacter.OnState("idle");
            }

            ShowStateLabel.ShowLabel(_explodeObject._parentShowStateLabel.position, "damage", (int)-damage);
            _explodeObject.SetField("Hp", hp);
            _explodeObject.OnState(state);
        }
    }

    protected XmlBaseDoc GetXml()
    {
        return Singleton<XmlManager>.Instance.GetXml("ExplodeManager", string.Empty);
    }

    /// <summary>
    /// The spawn delay is uniform between the Min and Max attributes of the create time entry.
    /// </summary>
    protected void GenerateCreateTime()
    {
        XmlBaseDoc xml = GetXml();

        float min = xml.GetFloat("create time", "Min");
        float max = xml.GetFloat("create time", "Max");

        _createTime = Random.Range(min, max);
    }

    protected void CreateExplodeObject()
    {
        if (null != _explodeObject)
            return;

        // The delay counts down only while Walk runs and no object exists.
        if (0.0f < _createTime)
        {
            _createTime -= Time.deltaTime;
            return;
        }

        if (0 < _remainHunterCount)
        {
            _movedTime = 0.0f;

            XmlBaseDoc xml = GetXml();

            var list = xml.GetIDString();
            string assetName = string.Empty;
            string objectName = string.Empty;
            float rate = 0.0f;

            // Weighted pick: r is drawn from 1 to 100, and the Rate values of IDs containing
            // "object" are summed until the total reaches r. Example with rates 30, 50 and 20 and
            // r of 65: 30 falls short and 80 reaches it, so the second object is chosen. If the
            // rates total less than r, nothing is chosen and nothing spawns.
            float r = Random.Range(1.0f, 100.0f);

            for (int ii = 0; ii < list.Length; ++ii)
            {               
                if (list[ii].Contains("object"))
                {
                    rate += xml.GetFloat(list[ii], "Rate");

                    if (rate >= r)
                    {
                        assetName = xml.GetString(list[ii], Static._data);
                        objectName = list[ii];
                        _baseCoin = xml.GetInt(list[ii], "Coin");
                        break;
                    }
                }
            }

            if (false == string.IsNullOrEmpty(assetName))
            {
                string assetPath = Singleton<XmlManager>.Instance.GetXml("AssetPath", string.Empty).GetString(assetName, Static._data);
                // _explodeObject is set only inside this callback; until it runs, the new delay
                // drawn at the end of this method keeps another spawn from starting.
                Singleton<ResourceLoader>.Instance.GetAsset<GameObject>(assetPath, (get) =>
                {
                    GameObject asset = (GameObject)get;
                    Help.SetParent(asset.transform, _createPos.transform, Help.eSetAttachType.INIT);
                    asset.name = objectName;
                    asset.transform.position = GetObjectGeneratePosition();

                    _explodeObject = asset.GetComponent<ExplodeObject>();
                    _explodeObject.Init();
                    _explodeObject.OnState("appear");
                },
                true);
            }
        }

        // Reached on every expired timer, even when nothing spawned: a level change refills the
        // count, otherwise it is decremented, so it can go below zero.
        if (_currLevel != MonoSingleton<GameInfo>.Instance.StageLevel)
        {
            _remainHunterCount = Singleton<XmlManager>.Instance.GetXml("ExplodeManager", string.Empty).GetInt("tween stage level hunter count", Static._data);
            _currLevel = MonoSingleton<GameInfo>.Instance.StageLevel;
        }
        else
        {
            --_remainHunterCount;
        }

        GenerateCreateTime();
    }

    protected void ObjectScroll()
    {
        foreach (var bg in _backgrounds)
            bg.OnUpdate();

        if (null != _explodeObject)
        {
            // Example: with _speed 0.5 the object reaches the end after 2 seconds. The manager
            // then switches to Attack, using the character's attack time for that object's name.
            _movedTime += Time.deltaTime * _speed;

            if(1.0f <= _movedTime)
            {
                _movedTime = 1.0f;

                _explodeState = (int)eExplodeState.Attack;
                _explodeCharacter.OnState("attack");
                _attackTime = _explodeCharacter.GetAttackTime(_explodeObject.gameObject.name);
            }

            _explodeObject.transform.position
                = Vector3.Lerp(_createPos.position, _endPos.position, _movedTime);
        }
        else
        {
            CreateExplodeObject();
        }
    }

    protected void Attack()
    {
        // When _attackTime runs out, a live object is killed and the state becomes Get; with no
        // object, the character walks again.
        _attackTime -= Time.deltaTime;

        if (0 >= _attackTime)
        {
            if(null != _explodeObject)
            {
                _explodeObject.OnState("death");

                _explodeCharacter.OnState("idle");

                _explodeState = (int)eExplodeState.Get;
            }
            else
            {
                _explodeCharacter.OnState("walk");

                _explodeState = (int)eExplodeState.Walk;
            }
        }
    }

    protected Vector3 GetObjectGeneratePosition()
    {
        // y and z come from the first position; only x is random, between the first two positions.
        Vector3 result = _generatePositions[0].position;
        result.x = Random.Range(_generatePositions[0].position.x, _generatePositions[1].position.x);

        return result;
    }

    public void OnCoin()
    {
        // Coins scale with the level and are truncated: a base of 20 at level 3 gives 20 * 3 *
        // 0.25 = 15, and at level 1 gives 5.
        int value = (int)((float)_baseCoin * (float)_currLevel * 0.25f); 

        _coinComponent.Value(value);
        _coinComponent.Action(_endPos.position);
    }
}
