// Answer of a game-server request (SlWebNet.SendWeb hands on the response text).
public delegate void RecvData(string text);

// Store the client version is checked for (sent as its name).
public enum eStore
{
    Google,
}
