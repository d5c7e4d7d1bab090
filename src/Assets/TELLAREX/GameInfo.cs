/// <summary>
/// 게임 데이터 관련 클래스 싱글톤
/// </summary>
using System;
using System.Collections.Generic;
using UnityEngine;

// 저장할 용도 Json으로 변환할것
[Serializable]
public class GameData
{
    public string _nick;
    public int _nation;
    public int _bestLevel;
    public long _bestScore;
    public int _playCharIndex = 1; // 플레이할 캐릭터 번호 1번이 josh, 2번이 kark
    public int _equipCharIndex = 2;

    // 광고 재생 대기 카운터 
    public long[] _freeAdsTimes = new long[6];

    /// <summary>
    /// Load(string) clears ItemManager and refills it from this list; Save serializes whatever the
    /// list holds at that moment.
    /// </summary>
    public List<Item> _itemList = new List<Item>();

    /// <summary>
    /// Awake puts 1 and 2 here. Load replaces the whole GameData, so these defaults remain only
    /// when no save is loaded.
    /// </summary>
    public List<int> _buyedCharacters = new List<int>();
}

public class GameInfo : MonoSingleton<GameInfo>
{
    public enum eFreeAds { endpoint }
    /// <summary>
    /// Init reads the XML value only while this is 0, so it is loaded once per run.
    /// </summary>
    protected int _bundleVersionCode;
    // 게임 상황 변수 게임 저장 아님!
    protected eGamePlayType _gamePlayType;
    // 플레이 유저 수, 게임 준비가 끝난! 유저수
    protected int _multiUserCount;
    protected int _multiReadyCount;

    // 현재 플레이 점수
    protected long _playScore;

    /// <summary>
    /// Holds the last nonzero ChainCrush; the ChainCrush setter writes it and skips zeros.
    /// </summary>
    protected long _prevChainCrush;
    protected long _chainCrush;
    protected int _chainKill;
    protected int _eatBallCount;

    protected int _continueCount;

    protected float _ballDamage = 1.0f;

    // 플레이 상태값
    public eStageProgress _progress;

    protected float _elpasedTimeObjectDestroy;

    // 게임 데이터 영구 저장
    protected GameData _gameData = new GameData();
    /// <summary>
    /// Returns the live object, so changes made through it are what Save writes. A Load swaps in a
    /// new instance, and earlier references keep pointing at the old one.
    /// </summary>
    public GameData gameData
    {
        get
        {
            return _gameData;
        }
    }

    /// <summary>
    /// A separate GameObject created in Awake that backs SetField, GetField and RemoveField; the
    /// buff values live in its dictionary.
    /// </summary>
    protected BaseMonoObject _dataFieldObject;

    /// <summary>
    /// Keys for the data-field object. _buffMiniBallSize is the counter that OnUpdate counts down
    /// and BallSize checks. The Turn and Rate keys hold the Buff XML values that Init stores.
    /// </summary>
    public class GameInfoFieldNames
    {
        // buff
        public string _continue = "continue";
        // 버프가 없어지기 까지 얼마나 남았는가?
        public string _buffMiniBallSizeTurn = "BuffMiniBallSizeTurn";
        public string _buffMiniBallSizeRate = "BuffMiniBallSizeRate";
        public string _buffMiniBallSize = "BuffMiniBallSize";
    }
    public GameInfoFieldNames _fieldNames = new GameInfoFieldNames();

    // FireBase에 저장용
    protected string _saveName = "GameSave";
    // 멀티 게임시간
    protected float _multiGameTime = 60.0f;
    /// <summary>
    /// -1 is the value Reset restores before each game.
    /// </summary>
    protected long _otherUserPlayScore = -1L;

    /// <summary>
    /// Gates Save and the parameterless Load: while it is false they return at once and nothing is
    /// written or read.
    /// </summary>
    public bool IsSave
    {
        get;
        set;
    }

    public float totalBallDamage
    {
        get
        {
            return _ballDamage;
        }
        set
        {
            _ballDamage = value;
        }
    }

    public int bundleVersionCode
    {
        get
        {
            return _bundleVersionCode;
        }

        set
        {
            _bundleVersionCode = value;
        }
    }

    public eGamePlayType GamePlayType
    {
        get
        {
            return _gamePlayType;
        }

        set
        {
            _gamePlayType = value;
        }
    }

    /// <summary>
    /// True for every play type other than Single.
    /// </summary>
    public bool IsMulti
    {
        get
        {
            return !(_gamePlayType == eGamePlayType.Single);
        }
    }

    public bool IsMultiPlaying
    {
        get;
        set;
    }

    public int MultiUserCount
    {
        get
        {
            return _multiUserCount;
        }

        set
        {
            _multiUserCount = value;
        }
    }

    public int MultiReadyCount
    {
        get
        {
            return _multiReadyCount;
        }

        set
        {
            _multiReadyCount = value;
        }
    }

    public float MultiGameTime
    {
        get
        {
            return _multiGameTime;
        }

        set
        {
            _multiGameTime = value;
        }
    }

    public long OtherUserPlayScore
    {
        get
        {
            return _otherUserPlayScore;
        }

        set
        {
            _otherUserPlayScore = value;
        }
    }

    protected bool _isLowOption = true;

    public bool isLowOption
    {
        get
        {
            return _isLowOption;
        }

        set
        {
            _isLowOption = value;
        }
    }

    protected int _stageLevel = 1;
    public int StageLevel
    {
        get
        {
            return _stageLevel;
        }

        set
        {
            _stageLevel = value;
        }
    }
    public int BestLevel
    {
        get
        {
            return _gameData._bestLevel ;
        }

        set
        {
            _gameData._bestLevel = value;
        }
    } 

    public long PlayScore
    {
        get
        {
            return _playScore;
        }

        set
        {
            _playScore = value;
        }
    }

    public long BestScore
    {
        get
        {
            return _gameData._bestScore;
        }

        set
        {
            _gameData._bestScore = value;
        }
    }

    public long PrevChainCrush
    {
        get
        {
            return _prevChainCrush;
        }

        set
        {
            _prevChainCrush = value;
        }
    }

    public long ChainCrush
    {
        get
        {
            return _chainCrush;
        }

        // Zero is not copied to PrevChainCrush: setting 5 and then 0 leaves ChainCrush at 0 and
        // PrevChainCrush at 5. For that reason Reset clears PrevChainCrush itself.
        set
        {
            if (value != 0)
                PrevChainCrush = value;
            _chainCrush = value;
        }
    }

    public int ChainKill
    {
        get
        {
            return _chainKill;
        }

        set
        {
            _chainKill = value;
        }
    }

    public int EatBallCount
    {
        get
        {
            return _eatBallCount;
        }

        set
        {
            _eatBallCount = value;
        }
    }

    
    protected int _ballCount = 1;
    public int BallCount
    {
        get
        {
            return _ballCount;
        }

        set
        {
            _ballCount = value;
        }
    }

    protected int _ballLevel = 1;

    public int BallLevel
    {
        get
        {
            return _ballLevel;
        }

        set
        {
            _ballLevel = value;
        }
    }

    protected int _maxBallCount = 150;
    public int MaxBallCount
    {
        get
        {
            return _maxBallCount;
        }

        set
        {
            _maxBallCount = value;
        }
    }

    /// <summary>
    /// Reads and writes the remaining-turn counter, which is the same key BallSize and OnUpdate
    /// use, not the Turn value read from XML.
    /// </summary>
    public int BallMinSizeTurn
    {
        get
        {
            return GetField<int>(_fieldNames._buffMiniBallSize);
        }

        set
        {
            SetField(_fieldNames._buffMiniBallSize, value);
        }
    }

    protected float _ballSize = 60f;
    public float BallSize
    {
        get
        {
            // The rate applies only while the counter is nonzero. With base 60, counter 2 and rate
            // 0.5 the result is 30; with counter 0 it is 60. Init sets the counter to 0.
            bool blMiniSize = (0 != GetField<int>(_fieldNames._buffMiniBallSize));
            return _ballSize * (blMiniSize ? GetField<float>(_fieldNames._buffMiniBallSizeRate) : 1.0f);
        }
    }
    public float _ballSpeedRate = 1.0f;
    public float BallSpeedRate
    {
        get
        {
            return _ballSpeedRate;
        }

        set
        {
            _ballSpeedRate = value;
        }
    }

    public Vector3 _blockSize = new Vector3(150, 150, 150);

    public int ContinueCount
    {
        get
        {
            return _continueCount;
        }

        set
        {
            _continueCount = value;
        }
    }

    public int EquipCharIndex
    {
        get
        {
            return _gameData._equipCharIndex;
        }

        set
        {
            _gameData._equipCharIndex = value;
        }
    }

    public float ElpasedTimeObjectDestroy
    {
        get
        {
            return _elpasedTimeObjectDestroy;
        }

        set
        {
            _elpasedTimeObjectDestroy = value;
        }
    }

    /// <summary>
    /// Returns the array inside the current GameData, so writes to it go into the next Save; after
    /// a Load it is the loaded array.
    /// </summary>
    public long[] FreeAdsTimes
    {
        get
        {
            return gameData._freeAdsTimes;
        }
    }

    /// <summary>
    /// drag, item and play count as playing; title and every other progress value do not.
    /// </summary>
    public bool IsPlaying
    {
        get
        {
            switch (_progress)
            {
                case eStageProgress.drag:
                case eStageProgress.item:
                case eStageProgress.play:
                    return true;
                default:
                    return false;
            }
        }
    }

    void Awake()
    {
        // Must exist before any SetField or GetField call, because they all go through this
        // object; Init therefore depends on Awake having run.
        _dataFieldObject = new GameObject("DataFieldObject").AddComponent<BaseMonoObject>();

        _gameData._buyedCharacters.Add(1);
        _gameData._buyedCharacters.Add(2);
    }

    /// <summary>
    /// Runs in order: the bundle code from the intro XML if it is still 0, the buff settings with
    /// the counter zeroed, the block size, Reset, and then the base ball size from StringData.
    /// Reset does not touch _ballSize.
    /// </summary>
    public void Init()
    {
        // 게임정보를 불러옵니다!
        if (0 == bundleVersionCode)
        {
            TextAsset asset = ResourceLoader.Instance.LoadFromResource<TextAsset>("Xml/xml_IntroSetup");
            XmlBaseDoc xml = new XmlBaseDoc();
            xml.LoadXmlFromText(asset.text);
            bundleVersionCode = xml.GetInt("bundleVersionCode", Static._data);
        }


        {
            var xmlBuff = XmlManager.Instance.GetXml("Buff", string.Empty);
            SetField(_fieldNames._buffMiniBallSizeTurn, xmlBuff.GetInt("BuffMiniBallSize", "Turn"));
            SetField(_fieldNames._buffMiniBallSizeRate, xmlBuff.GetFloat("BuffMiniBallSize", "Rate"));
            SetField(_fieldNames._buffMiniBallSize, 0);
        }

        // 기본 스테이지 블록 사이즈 리로딩
        {
            // The sizes are read as integers. x fills both x and z, and y is the height: 150 and
            // 120 give (150, 120, 150).
            float size_x = XmlManager.Instance.GetXml("StringData", string.Empty).GetInt("FieldObjectSizeX", Static._data);
            float size_y = XmlManager.Instance.GetXml("StringData", string.Empty).GetInt("FieldObjectSizeY", Static._data);
            _blockSize = new Vector3(size_x, size_y, size_x);
        }


        Reset();

        _ballSize = XmlManager.Instance.GetXml("StringData", string.Empty).GetFloat("BallSize", Static._data);
    }

    /// <summary>
    /// Restores per-game values to their defaults, reloads ball damage and max count from
    /// StringData and sets the coin item to 0. Stored GameData fields such as the best score are
    /// left alone.
    /// </summary>
    public void Reset()
    {        
        MultiGameTime = 60.0f;
        OtherUserPlayScore = -1;
        MultiReadyCount = 0;
        StageLevel = 1;
        PlayScore = 0;
        ChainCrush = 0;
        PrevChainCrush = 0;
        EatBallCount = 0;
        BallCount = 1;
        BallSpeedRate = 1.0f;
        _progress = eStageProgress.title;
        ElpasedTimeObjectDestroy = 0.0f;

        // 공 레벨 초기화
        BallLevel = 1;
        ContinueCount = 0;

        totalBallDamage = XmlManager.Instance.GetXml("StringData", string.Empty).GetFloat("BallBaseDamage", Static._data);
        MaxBallCount = XmlManager.Instance.GetXml("StringData", string.Empty).GetInt("BallBaseMaxCount", Static._data);

        // 코인개수를 초기화합니다.
        ItemManager.Instance.SetItem(eItem.coin, 0, false);
    }

    /// <summary>
    /// Counts the buff down by one without going below 0, moves progress to drag and adds the balls
    /// eaten this turn, capped at MaxBallCount. Example: BallCount 148 plus EatBallCount 5 with a
    /// max of 150 gives 150; EatBallCount and ChainKill then return to 0.
    /// </summary>
    public void OnUpdate()
    {
        // 버프 지속시간 감소시키기
        int turn = GetField<int>(_fieldNames._buffMiniBallSize);
        if( 0 < turn)
        {
            turn--;
            SetField(_fieldNames._buffMiniBallSize, turn);
        }
        _progress = eStageProgress.drag;
        BallCount += EatBallCount;
        if (MaxBallCount < BallCount)
        {
            BallCount = MaxBallCount;
        }
        EatBallCount = 0;
        ChainKill = 0;
    }

    /// <summary>
    /// Forwards to the data-field object, so key conversion and type matching follow
    /// BaseMonoObject.
    /// </summary>
    public void SetField(object key, object val)
    {
        _dataFieldObject.SetField(key, val);
    }

    public T GetField<T>(object key)
    {
        return _dataFieldObject.GetField<T>(key);
    }

    public void RemoveField(object key)
    {
        _dataFieldObject.RemoveField(key);
    }

    /// <summary>
    /// Serializes the current GameData to JSON, stores it locally under _saveName and sends it with
    /// the Google ID to the Firebase database wrapper. Any exception is logged and not rethrown, so
    /// a failure in the remote step still leaves the local copy written.
    /// </summary>
    public void Save()
    {
        // 배치엔진 테스트시에 저장 로직에 걸림. 그래서 체크
        if (!IsSave)
            return;

        try
        {
            string json = JsonUtility.ToJson(_gameData);

            PlayerPrefs.SetString(_saveName, json);

            // Firbase 저장도 하겠음
            emFirebaseDatabase.Instance.Save(MCGoogle.Instance.GoogleID(), json);
        }
        catch (Exception E)
        {
            RenviliaLog.LogE(E);
        }

    }

    /// <summary>
    /// When no stored key exists, the in-memory GameData, including Awake's defaults, stays as it
    /// is.
    /// </summary>
    public void Load()
    {
        if( !IsSave )
        {
            return;
        }

        if (PlayerPrefs.HasKey(_saveName))
        {            
            string json = PlayerPrefs.GetString(_saveName);

            Load(json);
        }
    }

    /// <summary>
    /// Not gated by IsSave. Replaces all of GameData with the parsed JSON and then rebuilds
    /// ItemManager from the loaded item list.
    /// </summary>
    public void Load(string strJson)
    {
        _gameData = JsonUtility.FromJson<GameData>(strJson);

        ItemManager.Instance.Clear();
        foreach(var item in _gameData._itemList)
        {
            ItemManager.Instance.SetItem(item);
        }
    }
}
