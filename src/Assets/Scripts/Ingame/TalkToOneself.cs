/*
 * Alternates a talk object between hidden and shown on timers read from the TalkingToOneself XML.
 * It stays hidden for startTime seconds, then shows for showTime seconds with a random UI text
 * from the startId to endId range. Update counts the timer down and flips the state when it
 * reaches zero, while Play and Stop switch the whole cycle on and off by enabling the component.
 * The XML is loaded on first use and cached.
 */
using UnityEngine;

public class TalkToOneself : MonoBehaviour
{
    public GameObject _goTalk;
    public UILabel _uiLabel;

    protected float _elapsedTime;
    protected XmlBaseDoc _xml;

    protected void Start()
    {
        _elapsedTime = startTime();
    }

    protected void Update()
    {
        // Holds world yaw at zero so the label is not mirrored when a parent turns to 180.
        if(transform.eulerAngles.y != 0.0f)
        {
            var angle = transform.eulerAngles;
            angle.y = 0.0f;
            transform.eulerAngles = angle;
        }

        if(0.0f < _elapsedTime)
        {
            _elapsedTime -= Time.deltaTime;
        }

        // After each toggle the timer is reloaded, so a zero duration would toggle every frame.
        if(_elapsedTime <= 0.0f)
        {
            if(_goTalk.activeSelf)
            {
                _goTalk.SetActive(false);
                _elapsedTime = startTime();
            }
            else
            {
                _goTalk.SetActive(true);
                _elapsedTime = showTime();

                // Random.Range with ints excludes its max, hence endId + 1: ids 10 to 14 need
                // Range(10, 15).
                var id = UnityEngine.Random.Range(startId(), endId() + 1);
                _uiLabel.text = SlXmlMgr.Instance.GetUIText(id);
            }
        }
    }

    public void Play()
    {
        // Restarts from the hidden phase with a full startTime wait.
        enabled = true;
        _goTalk.SetActive(false);
        _elapsedTime = startTime();
    }

    public void Stop()
    {
        enabled = false;
        _goTalk.SetActive(false);
    }

    protected XmlBaseDoc GetXml()
    {
        if (null == _xml)
        {
            _xml = new XmlBaseDoc();
            _xml.LoadXml("Datas/Xml/Script/TalkingToOneself", true);
        }
        return _xml;
    }

    protected int startId()
    {
        return GetXml().GetInt("startId", Static._data);
    }

    protected int endId()
    {
        return GetXml().GetInt("endId", Static._data);
    }

    protected float startTime()
    {
        return GetXml().GetFloat("startTime", Static._data);
    }

    protected float showTime()
    {
        return GetXml().GetFloat("showTime", Static._data);
    }
}
