using System;
using System.IO;
using System.Net.Http;
using System.Text;
using Servers;
using Xunit;

public class ServersTests
{
    static readonly HttpClient Http = new HttpClient();

    static string Get(string url)
    {
        return Http.GetStringAsync(url).Result;
    }

    static string Post(string url, string json)
    {
        HttpResponseMessage response = Http.PostAsync(url, new StringContent(json, Encoding.UTF8, "application/json")).Result;
        response.EnsureSuccessStatusCode();
        return response.Content.ReadAsStringAsync().Result;
    }

    static string TempFolder()
    {
        return Path.Combine(Path.GetTempPath(), "minebreaker-scores-" + Guid.NewGuid().ToString("N"));
    }

    [Fact]
    public void HighScoresKeepEachNamesBestScoreSortedBestFirst()
    {
        HighScoreServer server = new HighScoreServer(TempFolder());
        server.Start(0);
        try
        {
            string lb = server.BaseUrl + "lb/code/";
            Get(lb + "add/id1_Ann/100/3");
            Get(lb + "add/id2_Bob+B/300/5");
            Get(lb + "add/id1_Ann/50/7");   // worse: ignored
            Get(lb + "add/id1_Ann/200/4");  // better: replaces

            string[] rows = Get(lb + "pipe/").Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(2, rows.Length);
            string[] first = rows[0].Split('|');
            Assert.Equal(new[] { "id2_Bob B", "300", "5", "" }, first[0..4]);
            Assert.Equal("0", first[5]);
            Assert.Equal(new[] { "id1_Ann", "200", "4" }, rows[1].Split('|')[0..3]);
            Assert.Equal("1", Get(lb + "pipe-get/id1_Ann").Split('|')[5]);
            Assert.Equal("", Get(lb + "pipe-get/nobody"));
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void HighScoresSurviveARestart()
    {
        string folder = TempFolder();
        HighScoreServer server = new HighScoreServer(folder);
        server.Start(0);
        Get(server.BaseUrl + "code/add/id1_Ann/100/3");
        server.Stop();

        server = new HighScoreServer(folder);
        server.Start(0);
        try
        {
            Assert.StartsWith("id1_Ann|100|3|", Get(server.BaseUrl + "code/pipe"));
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void GameServerKeepsChangedNickAndSentMail()
    {
        GameServer server = new GameServer();
        server.Start(0);
        try
        {
            Assert.Contains("\"result\":0", Post(server.BaseUrl + "account/ChangeNick.json", "{\"userId\":\"u1\",\"newNick\":\"Miner\"}"));
            Assert.Contains("\"nick\":\"Miner\"", Post(server.BaseUrl + "account/LoginAccount.json", "{\"userId\":\"u1\",\"pushId\":\"\"}"));

            Post(server.BaseUrl + "mail/SendMail.json", "{\"userId\":\"u2\",\"targetUserId\":\"u1\",\"message\":\"hello\"}");
            string list = Post(server.BaseUrl + "mail/MailList.json", "{\"userId\":\"u1\"}");
            Assert.StartsWith("{\"result\":0,\"errorMsg\":\"\",\"listMail\":[{", list);
            Assert.Contains("\"sender\":\"u2\"", list);
            Assert.Contains("\"message\":\"hello\"", list);
        }
        finally
        {
            server.Stop();
        }
    }
}
