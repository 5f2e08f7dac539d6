/*
 * Checks the game's rules by calling its script classes directly: event messages, the top-three
 * ranking, file reading and writing, saving and reloading ranks, speed items and audio effects.
 * Most of these classes are reached through shared singletons, so each test first resets the state
 * it relies on and removes any listener it added before it finishes.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on, through the scripts' own classes on the engine stand-in.</summary>
public class RuleTests
{
    /// <summary>
    /// Sets the variable before any member of the class is used, so whatever reads it during these
    /// tests sees a fresh, empty directory.
    /// </summary>
    static RuleTests()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory("rules-").FullName);
    }

    static UserData User(string name, int score) => new UserData(name) { Score = score };

    [Fact]
    public void EventCentre_RefusesAnotherSignatureTillTheLastListenerGoesAndDropsUnheardMessages()
    {
        EventCenterManager events = EventCenterManager._Instance;
        int calls = 0;
        CallBack plain = () => calls++;
        CallBack<int> counted = n => calls += n;
        // A message with no listener is expected to do nothing and not throw.
        events.SendMessage(EventType.test);
        events.AddListener(EventType.test, plain);
        // While the plain listener is registered, this int listener is expected to be refused, so
        // the 10 sent next reaches no one and only the plain send counts: calls is 1.
        events.AddListener(EventType.test, counted);
        events.SendMessage(EventType.test, 10);
        events.SendMessage(EventType.test);
        Assert.Equal(1, calls);
        events.RemoveListener(EventType.test, plain);
        // Once the last plain listener is gone, the int listener is accepted, so the send below
        // adds 10 (calls is 11) and the plain send finds no listener.
        events.AddListener(EventType.test, counted);
        events.SendMessage(EventType.test, 10);
        events.SendMessage(EventType.test);
        Assert.Equal(11, calls);
        // Removed so later tests sending on this type see no leftover listener.
        events.RemoveListener(EventType.test, counted);
    }

    [Fact]
    public void Ranking_KeepsTheBestThreeBestFirstAndATieWithTheLowestIsNoRecord()
    {
        RankingDataProxy ranking = RankingDataProxy._Instance;
        // Parsing "{}" gives an empty ranking to start from.
        ranking.SetData(JsonUtility.FromJson<RankingData>("{}"));
        foreach (int score in new[] { 100, 300, 200 })
        {
            // While fewer than three ranks are held, every score counts as a record.
            Assert.True(ranking.IsNewRecord(User("p" + score, score)));
            ranking.AddData(User("p" + score, score));
        }
        Assert.Equal(new[] { 300, 200, 100 }, ranking.data.ranks.Select(u => u.Score));
        // Scores 300, 200, 100 are held, and 100 only ties the lowest, so it is neither a record
        // nor added.
        Assert.False(ranking.IsNewRecord(User("tie", 100)));
        ranking.AddData(User("tie", 100));
        Assert.DoesNotContain(ranking.data.ranks, u => u.Name == "tie");
        Assert.True(ranking.IsNewRecord(User("best", 400)));
        // 400 goes first and pushes p100 out, which leaves three ranks.
        ranking.AddData(User("best", 400));
        Assert.Equal(new[] { "best", "p300", "p200" }, ranking.data.ranks.Select(u => u.Name));
    }

    [Fact]
    public void FileTools_ReadsAMissingFileAsEmptyAndCreatesItButWritesNoMissingFile()
    {
        string dir = Directory.CreateTempSubdirectory("files-").FullName;
        string path = Path.Combine(dir, "a.txt");
        // A missing file reads as "" and is created.
        Assert.Equal("", FileTools.ReadJson(path));
        Assert.True(File.Exists(path));
        FileTools.WriteJson(path, "{}");
        Assert.Equal("{}", FileTools.ReadJson(path));
        // b.txt does not exist, so this write is expected to create nothing.
        FileTools.WriteJson(Path.Combine(dir, "b.txt"), "{}");
        Assert.False(File.Exists(Path.Combine(dir, "b.txt")));
    }

    [Fact]
    public void Saves_StartEmptyAndReadBackWhatWasSaved()
    {
        // Deleting the save file makes InitData start from no ranks.
        File.Delete(Path.Combine(Application.persistentDataPath, "Rank.txt"));
        SaveManger.Instance.InitData();
        Assert.Empty(RankingDataProxy._Instance.data.ranks);
        RankingDataProxy._Instance.AddData(User("Ann", 300));
        SaveManger.Instance.SaveData();
        SaveManger.Instance.InitData();
        UserData saved = Assert.Single(RankingDataProxy._Instance.data.ranks);
        Assert.Equal(("Ann", 300), (saved.Name, saved.Score));
    }

    [Fact]
    public void Items_AreCountedAndUsingNoneLeftSendsNothing()
    {
        LevelItemDataProxy items = LevelItemDataProxy._Instance;
        items.ClearData();
        float[] sent = null;
        CallBack<float, float> setSpeed = (multiple, time) => sent = new[] { multiple, time };
        EventCenterManager._Instance.AddListener(EventType.SetSpeed, setSpeed);
        ItemData pickup = new ItemData(ItemType.AddSpeed) { multiple = 2, num = 1 };
        // Receiving the same pickup twice adds 1 each time, giving 2.
        LevelController.Instance.ReceiveItem(pickup);
        LevelController.Instance.ReceiveItem(pickup);
        Assert.Equal(2, items.GetItemNum(ItemType.AddSpeed));
        LevelController.Instance.UseItem(ItemType.AddSpeed);
        // Using the item sends its multiple of 2 and a time of 5, lowers the count to 1, and
        // leaves the received pickup's own num at 1.
        Assert.Equal(new[] { 2f, 5f }, sent);
        Assert.Equal((1, 1), (items.GetItemNum(ItemType.AddSpeed), pickup.num));
        sent = null;
        // No ReduceSpeed item is held, so nothing is sent.
        LevelController.Instance.UseItem(ItemType.ReduceSpeed);
        Assert.Null(sent);
        EventCenterManager._Instance.RemoveListener(EventType.SetSpeed, setSpeed);
    }

    [Fact]
    public void Audio_EffectsTakeTheAskedVolumeOnlyAboveHalfAndAStopEndsOneLoop()
    {
        AudioManager audio = AudioManager._Instance;
        // At volume 1 the asked 0.3 is kept, and at volume 0.3 the asked 0.9 becomes 0.3.
        audio.SetVolum(1);
        audio.PlayAudioEffect("Loud", 0.3f);
        audio.SetVolum(0.3f);
        audio.PlayAudioEffect("Quiet", 0.9f);
        audio.PlayAudioEffect("Engine", true);
        audio.PlayAudioEffect("Engine", true);
        // Two looping plays of Engine and one stop leave exactly one Engine source playing.
        audio.StopAudioEffect("Engine");
        AudioSource[] sources = Engine.Components(Engine.Roots.Last(g => g.name == "AudioManager")).OfType<AudioSource>().ToArray();
        Assert.Equal(0.3f, sources.Single(s => s.clip?.name == "Loud").volume);
        Assert.Equal(0.3f, sources.Single(s => s.clip?.name == "Quiet").volume);
        Assert.Single(sources, s => s.clip?.name == "Engine" && s.isPlaying);
        // Stops the remaining loop and restores full volume for later users of the singleton.
        audio.StopAudioEffect("Engine");
        audio.SetVolum(1);
    }
}
