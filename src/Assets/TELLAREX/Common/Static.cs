using System.Collections;

public class Static
{
    // Field name of the value column in the xml tables (XmlBaseDoc writes "Data").
    public const string _data = "Data";
    // PlayerPrefs key of the chosen language index.
    public const string _language = "Language";

    public delegate void function();
    public delegate void functionParam1(object o);
    public delegate void callBack(params object[] objs);
    public delegate IEnumerator funcCoroutine(string path);
    public delegate IEnumerator funcCoroutineParams(params object[] objects);
}
