/*
 * Tests the game end to end by feeding timed input lines to a Host and checking what it prints to
 * a StringWriter. Each input line starts with the clock time at which it is fed, and each printed
 * line starts with its time to two decimals. Tests call Play to drive the scene, then Times to
 * pull the times of one exact message. Some tests also set fields on the shared
 * GameManager.instance and EventManager.instance, or read them back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of shared/jobs.md, through the example's scene and its typed input.
public class JobTests
{
    /// <summary>
    /// Collects every printed line as "time text", for example "1.00 Start sound: plays".
    /// </summary>
    readonly StringWriter screen = new StringWriter();
    readonly Host host;

    /// <summary>
    /// xUnit builds a new JobTests for each test, so every test gets its own host and an empty
    /// screen.
    /// </summary>
    public JobTests()
    {
        host = new Host(screen);
    }

    void Play(float seconds, params string[] input)
    {
        foreach (string line in input)
        {
            // Passing the line as the message names the input the host rejected.
            Assert.True(host.Read(line), line);
        }
        host.Run(seconds);
    }

    // The times of the printed lines that show exactly this.
    List<string> Times(string shown)
    {
        // TrimEnd drops a trailing carriage return, and matching on a space plus the full text
        // keeps "Title menu: shown" from matching other messages. The first word is the time, for
        // example "48.02".
        return screen.ToString().Split('\n').Select(l => l.TrimEnd()).Where(l => l.EndsWith(" " + shown)).Select(l => l.Split(' ')[0]).ToList();
    }

    // Team 1 is weak, so the computer wins with its first attack: game over at 44 s, title at 48 s.
    void QuickMatch()
    {
        GameManager.instance.currentColdSeat.OGhealth = 1000;
        Play(50, "1 W");
    }

    [Fact]
    public void TitleMenuPulsesUntilAKeyThenYeetsAndComesBackAfterTheGameOver()
    {
        QuickMatch();
        // The title pulses every 0.5 s until the key at 1.00, stops while hidden, and pulses again
        // from 48.52, half a second after it is shown at 48.02.
        Assert.Equal(new[] { "0.50", "1.00", "48.52", "49.02", "49.52" }, Times("Title menu: trigger Perfect Pasta"));
        Assert.Equal(new[] { "1.00" }, Times("Start sound: plays"));
        Assert.Equal(new[] { "1.00" }, Times("Title menu: trigger yeet"));
        Assert.Equal(new[] { "1.50" }, Times("Title menu: hidden"));
        Assert.Equal(new[] { "48.02" }, Times("Title menu: shown"));
    }

    [Fact]
    public void AMatchRunsThroughItsPhasesToTheGameOverAndBackToTheTitle()
    {
        // Team 1 has its own celebrate and cry sounds, as set in the inspector.
        Health team1 = GameManager.instance.currentColdSeat;
        team1.celebrate = new GameObject("Team 1 celebrate").AddComponent<AudioSource>();
        team1.cry = new GameObject("Team 1 cry").AddComponent<AudioSource>();
        // Rounds repeat every 20 s: choosing at 4.02, attacking 4 s later, celebrating 12 s after
        // that, and the next choosing 4 s on. After four rounds, game over comes at 84.02 and the
        // menu at 88.02.
        Play(90, "1 W");
        Assert.Equal(new[] { "4.02", "24.02", "44.02", "64.02" }, Times("GameManager: state ChoosingPhase"));
        Assert.Equal(new[] { "8.02", "28.02", "48.02", "68.02" }, Times("GameManager: state AttackingPhase"));
        Assert.Equal(new[] { "20.02", "40.02", "60.02", "80.02" }, Times("GameManager: state CelebratingPhase"));
        Assert.Equal(new[] { "84.02" }, Times("GameManager: state GameOverPhase"));
        Assert.Equal(new[] { "88.02" }, Times("GameManager: state MainMenu"));
        Assert.Equal(new[] { "0.02", "88.02" }, Times("Menu music: plays"));
        Assert.Equal(new[] { "4.02" }, Times("Fight music: plays"));
        Assert.Equal(new[] { "88.02" }, Times("Fight music: stops"));
        Assert.Equal(new[] { "20.02", "40.02", "60.02", "80.02" }, Times("Cheer: plays"));
        // Team 2 was given no separate celebrate or cry sources, so all its sounds print as "Team
        // 2". The four plays one second apart come from its celebrations at 41 to 44 and 81 to 84.
        Assert.Equal(new[] { "24.02", "41.02", "42.02", "43.02", "44.02", "64.02", "81.02", "82.02", "83.02", "84.02" }, Times("Team 2: plays"));
        Assert.Equal(new[] { "21.02", "22.02", "23.02", "24.02", "61.02", "62.02", "63.02", "64.02" }, Times("Team 1 celebrate: plays"));
        Assert.Equal(new[] { "44.02", "84.02" }, Times("Team 1 cry: plays"));
        Assert.Equal(new[] { "0.50", "1.00", "1.50" }, Times("Fighter 1: trigger Pulse").Take(3));

        // Seats and healths are restored for the next match.
        GameManager game = GameManager.instance;
        // After the match, the cold seat holds the fighter with iDOne 1 again and the hot seat the
        // one with iDOne 3.
        Assert.Equal(1, game.currentColdSeat.iDOne);
        Assert.Equal(3, game.currentHotSeat.iDOne);
        Assert.Equal(game.currentColdSeat.OGhealth, game.currentColdSeat.curHealth);
        Assert.Equal(game.currentHotSeat.OGhealth, game.currentHotSeat.curHealth);
        Assert.False(game.startButtonPushed);
    }

    [Fact]
    public void KeysSendKeyDownAndUpForTheirPlayer()
    {
        List<string> events = new List<string>();
        EventManager.instance.KeyDown += (d, i) => events.Add("down " + d + " " + i);
        EventManager.instance.KeyUp += (d, i) => events.Add("up " + d + " " + i);
        // All eight keys are fed at 1 s. The events come for player 2 (arrows) before player 1
        // (WASD), in LEFT, RIGHT, DOWN, UP order rather than input order, and every down comes
        // before any up.
        Play(1.5f, "1 W", "1 A", "1 S", "1 D", "1 UpArrow", "1 LeftArrow", "1 DownArrow", "1 RightArrow");
        Assert.Equal(new[]
        {
            "down LEFT 2", "down RIGHT 2", "down DOWN 2", "down UP 2", "down LEFT 1", "down RIGHT 1", "down DOWN 1", "down UP 1",
            "up LEFT 2", "up RIGHT 2", "up DOWN 2", "up UP 2", "up LEFT 1", "up RIGHT 1", "up DOWN 1", "up UP 1"
        }, events);
    }

    [Fact]
    public void StartButtonStartsTheFightAndHidesItself()
    {
        Play(1, "0.5 click start");
        Assert.Equal(new[] { "0.50" }, Times("Start button: hidden"));
        Assert.Equal(new[] { "0.50" }, Times("Main Camera: trigger Start"));
        Assert.Equal(new[] { "0.50" }, Times("Choice panel: trigger enter"));
    }

    [Fact]
    public void LaneButtonShowsItsKeyAndFeedsTheSyncCheck()
    {
        Play(2, "1 LeftArrow");
        // Only player 2's button lights. It returns to its default sprite at the next printed
        // time, 1.02.
        Assert.Equal(new[] { "1.00" }, Times("Button 2 LEFT: sprite pressed"));
        Assert.Equal(new[] { "1.02" }, Times("Button 2 LEFT: sprite default"));
        Assert.Empty(Times("Button 1 LEFT: sprite pressed"));
        // The press is stored as the last id and direction for the sync check that pairs
        // teammates.
        Assert.Equal(2, GameManager.instance.spawnManager.syncID);
        Assert.Equal(Direction.LEFT, GameManager.instance.spawnManager.syncDirection);
    }

    [Fact]
    public void ComputerPressesItsButtonsOnlyOnItsTurnAndHitsMostArrows()
    {
        Play(40, "1 W");
        // Parsing with the invariant culture reads the decimal point whatever the machine's
        // locale. Button 3 is the computer's.
        List<float> presses = screen.ToString().Split('\n').Where(l => l.Contains(" Button 3 ") && l.EndsWith("sprite pressed")).Select(l => float.Parse(l.Split(' ')[0], CultureInfo.InvariantCulture)).ToList();
        Assert.True(presses.Count >= 10);
        // 28 to 40 s is the computer's attacking phase in the second round, so every press must
        // fall inside it.
        Assert.All(presses, t => Assert.InRange(t, 28f, 40f));
        Assert.InRange(float.Parse(Times("Score: \"Score: 2000\"").Single(), CultureInfo.InvariantCulture), 28f, 40f);
    }

    [Fact]
    public void DifficultyMenuFollowsTheKeysOnThePlayersTurnAndScrollsOnTheComputers()
    {
        // Arrows belong to player 2. The down at 5 bolds Medium, the up at 6 bolds it again, and
        // Return at 6.5 marks it with a star.
        Play(8.5f, "1 W", "5 DownArrow", "5.5 DownArrow", "6 UpArrow", "6.5 Return");
        Assert.Equal(new[] { "5.00" }, Times("Easy: Normal"));
        Assert.Equal(new[] { "5.00", "6.00" }, Times("Medium: Bold"));
        Assert.Equal(new[] { "6.50" }, Times("Medium: \"Medium *\""));
        Assert.Equal(Difficulty.medium, GameManager.instance.diff);

        Play(28.5f);
        // On the computer's turn the mark is cleared at 24.02, and the highlight scrolls until
        // Hard is marked at 27.02 and again at 27.52.
        Assert.Equal(new[] { "24.02" }, Times("Medium: \"Medium\""));
        Assert.Equal(new[] { "27.02", "27.52" }, Times("Hard: \"Hard *\""));
        Assert.Equal(Difficulty.hard, GameManager.instance.diff);

        // Reset before the next chooser, who marks nothing: the first item counts.
        Play(48.5f);
        Assert.Equal(Difficulty.easy, GameManager.instance.diff);
    }

    [Fact]
    public void AttackersSpawnersGetAPairOfDancesOfTheChosenDifficulty()
    {
        // By 28.5 s the computer has chosen hard and its attack has begun at 28.02.
        Play(28.5f, "1 W");
        Spawner[] spawners = GameManager.instance.spawnManager.spawners;
        DanceManager dances = GameManager.instance.spawnManager.DancesGameObject;
        Assert.Null(spawners[0].DanceSequence);
        Assert.Null(spawners[1].DanceSequence);
        // Only the attacker's spawners, indexes 2 and 3, get dances: the first two entries of the
        // hard list, in order.
        Assert.Same(dances.hardDances[0], spawners[2].DanceSequence);
        Assert.Same(dances.hardDances[1], spawners[3].DanceSequence);
    }

    [Fact]
    public void SpawnerDropsItsArrowsOneByOneAndStartsOverAtTheNextChoice()
    {
        Play(50, "1 W");
        // The LEFT arrow of lane 1 drops every 4 s, and the DOWN arrow one second after it.
        Assert.Equal(new[] { "9.03", "13.03" }, Times("LEFT arrow(Clone): spawned in Lane 1 LEFT").Take(2));
        Assert.Equal(new[] { "10.03", "14.03" }, Times("DOWN arrow(Clone): spawned in Lane 1 DOWN").Take(2));
        // The third LEFT arrow comes at 49.00, early in the next attacking phase that starts at
        // 48.02, so the sequence has started again from its first arrow.
        Assert.Equal(new[] { "49.00" }, Times("LEFT arrow(Clone): spawned in Lane 1 LEFT").Skip(2).Take(1));
    }

    [Fact]
    public void ArrowOverItsButtonIsHitByItsKeyAndMissedWhenItPasses()
    {
        Play(16, "1 W", "11 A");
        // A at 11 hits the LEFT arrow over its button: 100 points, and the arrow is destroyed the
        // same moment.
        Assert.Equal(new[] { "11.00" }, Times("Score: \"Score: 100\""));
        Assert.Equal(4150, GameManager.instance.currentHotSeat.curHealth);
        Assert.Contains("11.00", Times("LEFT arrow(Clone): destroyed"));
        // The arrow no one pressed is missed at 12.43, and the DOWN arrow is destroyed when it
        // passes at 15.43.
        Assert.Contains("12.43", Times("Console: note missed"));
        Assert.Equal(new[] { "15.43" }, Times("DOWN arrow(Clone): destroyed").Take(1));

        GameManager.instance.NormalHit();
        GameManager.instance.GoodHit();
        GameManager.instance.PerfectHit();
        // The three hit calls add 300 to the 100 already scored.
        Assert.Equal(400, GameManager.instance.currentScore);
    }

    [Fact]
    public void TeammatesPressingTogetherRaiseTheMultiplierToFourAndALonePressIsAMiss()
    {
        // Each pair of close presses by teammates (W from player 1, arrows from player 2) raises
        // the multiplier by one, reaching 4 at 5.13. The press at 5.15 finds it already at 4.
        Play(7, "5 W", "5.03 W", "5.03 UpArrow", "5.07 UpArrow", "5.09 LeftArrow", "5.11 UpArrow", "5.15 UpArrow", "6 S");
        Assert.Equal(new[] { "5.05" }, Times("Multiplier: \"Multiplier: 2\""));
        Assert.Equal(new[] { "5.10" }, Times("Multiplier: \"Multiplier: 3\""));
        Assert.Equal(new[] { "5.13" }, Times("Multiplier: \"Multiplier: 4\""));
        Assert.Empty(Times("Multiplier: \"Multiplier: 5\""));
        // The lone S at 6 counts as a miss about 0.2 s later and sets the multiplier back to 1 at
        // 6.23.
        Assert.Equal(new[] { "0.02", "6.23" }, Times("Multiplier: \"Multiplier: 1\""));

        // After a hit, a lone press in the wrong direction still counts as a miss.
        Play(17, "15 A", "16 W");
        Assert.Contains("16.22", Times("Console: note missed"));
    }

    [Fact]
    public void DancesComeInPairsFromAnEvenEntryRolledWhenTheBarCounterIsPastTheEnd()
    {
        DanceManager dances = GameManager.instance.spawnManager.DancesGameObject;
        // With barCounter 3, two calls return entries 2 and 3 of the easy list, one after the
        // other.
        GameManager.instance.barCounter = 3;
        Assert.Same(dances.easyDances[2], dances.GetRandom(Difficulty.easy));
        Assert.Same(dances.easyDances[3], dances.GetRandom(Difficulty.easy));

        // 9 is past the end of the medium list, so the first of each pair is rolled. Over ten
        // rolls it lands only on the even entries 0 and 2, and both turn up.
        GameManager.instance.barCounter = 9;
        HashSet<int> rolled = new HashSet<int>();
        for (int i = 0; i < 10; i++)
        {
            int first = Array.IndexOf(dances.mediumDances, dances.GetRandom(Difficulty.medium));
            Assert.Same(dances.mediumDances[first + 1], dances.GetRandom(Difficulty.medium));
            rolled.Add(first);
        }
        Assert.Equal(new[] { 0, 2 }, rolled.OrderBy(i => i));
    }

    [Fact]
    public void HotSeatLosesWhenItsBarReachesZeroAfterAnAttack()
    {
        QuickMatch();
        // The health percentage is logged at the end of each celebration. It falls from 1 to -2,
        // yet the bar shows 0.00.
        Assert.Equal(new[] { "21.02" }, Times("Console: error: health percentage: 1"));
        Assert.Equal(new[] { "41.02" }, Times("Console: error: health percentage: -2"));
        Assert.Equal(new[] { "41.13" }, Times("Team 1 health: 0.00"));
        Assert.Equal(new[] { "44.02" }, Times("GameManager: state GameOverPhase"));
    }

    [Fact]
    public void HotSeatLosesWhenItsHealthIsExactlyZero()
    {
        // With 100 health, the single hit at 11 s ends the match at 24.02, after the first round,
        // instead of at 84.02.
        GameManager.instance.currentHotSeat.OGhealth = 100;
        Play(25, "1 W", "11 A");
        Assert.Equal(new[] { "24.02" }, Times("GameManager: state GameOverPhase"));
    }

    [Fact]
    public void CameraFollowsTheMatch()
    {
        QuickMatch();
        Assert.Equal(new[] { "4.02", "24.02" }, Times("Main Camera: trigger Start"));
        Assert.Equal(new[] { "8.02", "28.02" }, Times("Main Camera: trigger Zoom"));
        Assert.Equal(new[] { "20.02", "40.02" }, Times("Main Camera: trigger React"));
        // The camera pulses 48 times in the 50 s run.
        Assert.Equal(48, Times("Main Camera: trigger Pulse").Count);
        Assert.Equal(new[] { "24.02" }, Times("Main Camera: PlayerTurn True"));
        Assert.Equal(new[] { "48.02" }, Times("Main Camera: PlayerTurn False"));
        Assert.Equal(new[] { "48.02" }, Times("Main Camera: trigger Main Menu"));
    }

    [Fact]
    public void ChoicePanelEntersBumpsAndShowsTheAttackedTeam()
    {
        Play(90, "1 W");
        // The panel enters at each choosing phase and exits at each attacking phase. The turn
        // indicator is shown only during the third round, 44.02 to 64.02.
        Assert.Equal(new[] { "4.02", "24.02", "44.02", "64.02" }, Times("Choice panel: trigger enter"));
        Assert.Equal(new[] { "8.02", "28.02", "48.02", "68.02" }, Times("Choice panel: trigger exit"));
        Assert.Equal(32, Times("Choice panel: trigger Perfect Pasta").Count);
        Assert.Equal(new[] { "44.02" }, Times("Turn indicator: shown"));
        Assert.Equal(new[] { "64.02" }, Times("Turn indicator: hidden"));
        // Each team's health bar is shown through the celebration after it was attacked: team 2 in
        // rounds one and three, team 1 in rounds two and four.
        Assert.Equal(new[] { "20.02", "60.02" }, Times("Team 2 health: shown"));
        Assert.Equal(new[] { "24.02", "64.02" }, Times("Team 2 health: hidden"));
        Assert.Equal(new[] { "40.02", "80.02" }, Times("Team 1 health: shown"));
        Assert.Equal(new[] { "44.02", "84.02" }, Times("Team 1 health: hidden"));
    }

    [Fact]
    public void FightersDanceTheirPlayersKeysAndPulseOnBeats()
    {
        // RightArrow moves player 2's fighter and S moves player 1's. Fighter 3 only pulses on the
        // beats.
        Play(1.2f, "1 RightArrow", "1.1 S");
        Assert.Equal(new[] { "1.00" }, Times("Fighter 2: trigger Right"));
        Assert.Equal(new[] { "1.10" }, Times("Fighter 1: trigger Down"));
        Assert.Equal(new[] { "0.50", "1.00" }, Times("Fighter 3: trigger Pulse"));
    }

    [Fact]
    public void SkyboxMenuPicksTheMaterialWithItsRotationAtZero()
    {
        // Skybox 1 is the night material and 0 the day one. Each choice resets the material's
        // rotation to 0.
        Play(4, "1 rotate", "2 rotate", "3 skybox 1", "3.5 skybox 0");
        Assert.Equal(new[] { "3.00" }, Times("RenderSettings: skybox Night skybox"));
        Assert.Equal(new[] { "3.00" }, Times("Night skybox: _Rotation 0"));
        Assert.Equal(new[] { "3.50" }, Times("RenderSettings: skybox Day skybox"));
        Assert.Equal(new[] { "3.50" }, Times("Day skybox: _Rotation 0"));
    }

    [Fact]
    public void SkyboxRotatorTurnsTheSkyboxWhileToggledOn()
    {
        // Rotate toggles the rotation on at 1, off at 2 and on at 3. While on, the rotation prints
        // every sixth of a second, and nothing prints between 2 and 3.
        Play(4, "1 rotate", "2 rotate", "3 rotate");
        Assert.Equal(new[] { "1.00", "1.17", "1.33", "1.50", "1.67", "1.83", "3.00", "3.17", "3.33", "3.50", "3.67", "3.83", "4.00" },
            screen.ToString().Split('\n').Where(l => l.Contains("Day skybox: _Rotation")).Select(l => l.Split(' ')[0]));
    }

    [Fact]
    public void LoadScenesAddsItsTwoScenes()
    {
        Play(0.1f);
        // Both scenes load on the first printed frame, with Easy already bold.
        Assert.Equal(new[] { "0.02" }, Times("Menus: scene loaded"));
        Assert.Equal(new[] { "0.02" }, Times("Stage: scene loaded"));
        Assert.Equal(new[] { "0.02" }, Times("Easy: Bold"));
    }
}
