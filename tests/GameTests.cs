//The jobs of shared/JOBS.md, and the rules they rest on, through the example's scene and commands.
//The stand-in's state is global: the tests run one at a time.
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test drives games through Run commands, then reads their fields, the text of Show, Data.dat
/// and the ad log. xUnit makes a new instance for each test, so the constructor gives each test its
/// own folder.
/// </summary>
public class GameTests
{
    /// <summary>
    /// This is Data.dat in the test's own folder. Tests read it to see what was saved, or write
    /// into it before Start to choose what Load finds.
    /// </summary>
    private readonly string save;

    public GameTests()
    {
        // A fresh temporary folder per test keeps one test's save from being loaded by the next.
        // It is set before any Start, so Load and every save use it.
        Application.persistentDataPath = Directory.CreateTempSubdirectory("slingshot").FullName;
        save = Path.Combine(Application.persistentDataPath, "Data.dat");
    }

    private static Game Start(params string[] commands)
    {
        // Load runs before any command. DifficultiesAreTakenInOrderOfIndex changes the game
        // between construction and Load, so it builds its Game by hand. The text Run returns is
        // dropped here, and tests read state through fields and Show.
        Game game = new Game();
        game.Load();
        foreach (string command in commands)
        {
            game.Run(command);
        }
        return game;
    }

    //A round after its countdown, with no random spawns: the tests place what they need
    private static Game Round()
    {
        Game game = Start("intro", "play", "wait 3.5");
        // Spawns are switched off only after the wait, so later Find counts come from the test's
        // own placements and what their pops make.
        game.spawner.canSpawnBloons = false;
        game.spawner.canSpawnBird = false;
        return game;
    }

    private static Game GameOver(Game game)
    {
        // Health is set just above zero, so half a second of drain is expected to end the round,
        // as HealthDrainsToAlertThenGameOver shows the drain reaching game over from 20.
        game.healthSlider.health = 0.1f;
        game.Run("wait 0.5");
        return game;
    }

    private static void Throw(Game game)
    {
        // x 270 is the middle of the stub camera's 540 pixels, so this pull is 126 pixels straight
        // down and the stone flies straight up. The half second lets it reach a balloon at Place's
        // default x 0, y 2.
        game.Run("drag 270 166 270 40");
        game.Run("wait 0.5");
    }

    private static GameObject[] Find(string tag)
    {
        // The lengths of these arrays are the counts the tests assert. Destory is the tag the pop
        // effects carry.
        return GameObject.FindGameObjectsWithTag(tag);
    }

    //A balloon of the first difficulty, placed as Spawner places them; at x 0 a stone thrown straight up meets it
    private static Balloon Place(Game game, int powerUps, float x = 0f, float y = 2f)
    {
        // This takes the first kind in difficulty 0 whose powerUps matches. With no match Find
        // gives null, and the next line throws NullReferenceException.
        Balloons kind = System.Array.Find(game.spawner.difficulties[0].balloons, b => b.powerUps == powerUps);
        // z 0.6 is the pouch's depth, as HomeClearsAndResetsTheRound expects the pouch at 0, 0,
        // 0.6.
        GameObject temp = Object.Instantiate(kind.balloon, new Vector3(x, y, 0.6f), Quaternion.identity);
        Balloon balloon = temp.GetComponent<Balloon>();
        balloon.speed = kind.speed;
        balloon.points = kind.points;
        balloon.bPoints = kind.bPoints;
        balloon.power = kind.powerUps;
        // max is five above the top marker. StonePopsABalloon puts a balloon 0.01 under it and
        // expects it gone within 0.1 seconds.
        balloon.max = game.spawner.gameView[2].transform.position.y + 5;
        // A kind without its own material takes the first shared balloon material, the one
        // StonePopsABalloon finds on the pop effect.
        temp.GetComponent<Renderer>().material = kind.mat ?? game.spawner.loonsMaterial[0];
        return balloon;
    }

    //A bird coming from the left, placed as Spawner places them
    private static Bird PlaceBird(Game game, float x, float y)
    {
        // This is always the first bird kind of difficulty 0.
        // BalloonsAndBirdsArePickedByProbability tells it from the second kind by speed.
        Birds kind = game.spawner.difficulties[0].birds[0];
        GameObject temp = Object.Instantiate(kind.bird, new Vector3(x, y, 0.6f), Quaternion.identity);
        temp.transform.Rotate(Vector3.up, 90);
        Bird bird = temp.GetComponent<Bird>();
        bird.isLeft = true;
        bird.speed = kind.speed;
        bird.points = kind.points;
        bird.bPoints = kind.bPoints;
        // The limits lie 3 units below the bottom marker and 3 beyond the left and right markers.
        // MarkersFindTheScreenEdgesForTheSpawns shows all of them are off screen.
        bird.max = game.spawner.gameView[3].transform.position.y - 3;
        bird.maxHori = new Vector2(game.spawner.gameView[0].transform.position.x - 3, game.spawner.gameView[1].transform.position.x + 3);
        // The material goes on the Cube inside the Symétrie child, not on the bird's root.
        temp.transform.Find("Symétrie").transform.Find("Cube").GetComponent<Renderer>().material = game.spawner.birdsMaterial[0];
        return bird;
    }

    private static float Fill(Game game, int powerIndex)
    {
        // -1 stands for no cooldown icon, which the tests read as the power-up having ended. A
        // live icon gives its fillAmount.
        Transform icon = game.ui.transform.Find("Power").Find("Cooldown " + powerIndex);
        return icon == null ? -1f : icon.GetComponentInChildren<Image>().fillAmount;
    }

    /// <summary>
    /// The intro command alone leaves the intro, and Show's first line names the screen.
    /// </summary>
    [Fact]
    public void IntroEndsIntoTheMenu()
    {
        Game game = Start("intro");
        Assert.False(game.intro);
        Assert.StartsWith("screen: menu\n", game.Show());
    }

    /// <summary>
    /// The save is deleted after sound is switched off, so the file found after credits was written
    /// by that step, with sound false. Play then shrinks the credits panel to zero width.
    /// </summary>
    [Fact]
    public void MenuPanelsOpenCloseSaveAndShrinkInARound()
    {
        Game game = Start("intro", "options");
        Assert.True(game.optionPanel.activeSelf);
        game.Run("sound");
        File.Delete(save);
        game.Run("credits");
        Assert.Contains("\"sound\":false", File.ReadAllText(save));
        game.Run("options");
        Assert.False(game.optionPanel.activeSelf);
        game.Run("play");
        Assert.Equal(0f, game.creditsPanel.transform.localScale.x);
    }

    /// <summary>
    /// One play counts one game, even when left through pause and home. The line's order (high
    /// score, total score, balloons, birds, games played) matches statsValue 0 to 4 as the other
    /// tests use them.
    /// </summary>
    [Fact]
    public void StatsPanelShowsTheStats()
    {
        Game game = Start("intro", "play", "pause", "home", "stats");
        Assert.Contains("stats: high score 0, total score 0, balloons 0, birds 0, games played 1\n", game.Show());
    }

    /// <summary>
    /// 10 of 10 gives fill 1.00 and done, and 2 of 5 gives 0.40. Opening twice more still leaves
    /// four achievement lines in Show, so each opening rebuilds the list rather than adding to it.
    /// </summary>
    [Fact]
    public void AchievementsListIsRebuiltOnOpening()
    {
        Game game = Start("intro");
        game.achievement.achievements[0].done = 10;
        game.Run("achievements");
        Assert.Contains("achievement: Pop 10 balloons | 10/ 10 | fill 1.00 | done\n", game.Show());
        game.achievement.achievements[1].done = 2;
        game.Run("achievements");
        game.Run("achievements");
        string shown = game.Show();
        Assert.Equal(4, shown.Split("achievement:").Length - 1);
        Assert.Contains("achievement: Hit 5 birds | 2/ 5 | fill 0.40\n", shown);
    }

    /// <summary>
    /// With music and sound off, both show their Off icons and nothing plays. Turning music on
    /// again plays the AudioSource on controller.
    /// </summary>
    [Fact]
    public void MusicAndSoundButtonsSwapIconsAndMusic()
    {
        Game game = Start("intro", "options", "music", "sound");
        Assert.Contains("music: off, icon Music Off, silent; sound: off, icon Sound Off", game.Show());
        game.Run("music");
        Assert.True(game.controller.GetComponent<AudioSource>().isPlaying);
    }

    /// <summary>
    /// Sound is switched off in a first game and Round starts a second, so the setting reaches it
    /// only through Data.dat. The pop and the falling bird still happen, but only the music plays.
    /// </summary>
    [Fact]
    public void WithSoundOffNoSoundPlays()
    {
        Start("intro", "options", "sound", "options");
        Game game = Round();
        Place(game, 0);
        PlaceBird(game, -3f, 3f);
        Throw(game);
        string shown = game.Show();
        Assert.Contains("pop (", shown);
        Assert.Contains("bird falling", shown);
        Assert.Contains("sounds playing: music\n", shown);
    }

    /// <summary>
    /// At 2 seconds, still in the countdown, one game is counted in statsValue[4], nothing has
    /// spawned and health stays at 100. By 8 seconds balloons and birds have come and health has
    /// drained.
    /// </summary>
    [Fact]
    public void RoundStartsAfterTheCountdown()
    {
        Game game = Start("intro", "play", "wait 2");
        Assert.Equal(1, game.gameManager.statsValue[4]);
        Assert.Empty(Find("Balloons"));
        Assert.Equal(100f, game.healthSlider.health);
        game.Run("wait 6");
        Assert.NotEmpty(Find("Balloons"));
        Assert.NotEmpty(Find("Birds"));
        Assert.True(game.healthSlider.health < 100f);
    }

    /// <summary>
    /// The stub screen is 540 by 960 pixels, so the side markers lie past its sides and the top and
    /// bottom ones past its edges. After a second they have not moved. Balloons spawn between the
    /// side markers and below the bottom one, and birds start past the right marker.
    /// </summary>
    [Fact]
    public void MarkersFindTheScreenEdgesForTheSpawns()
    {
        Game game = Round();
        GameView[] views = game.spawner.gameView;
        Vector3 left = views[0].transform.position, right = views[1].transform.position;
        Assert.True(Camera.main.WorldToScreenPoint(left).x < 0f && Camera.main.WorldToScreenPoint(right).x > 540f);
        Assert.True(Camera.main.WorldToScreenPoint(views[2].transform.position).y > 960f && Camera.main.WorldToScreenPoint(views[3].transform.position).y < 0f);
        game.Run("wait 1");
        Assert.Equal(left, views[0].transform.position);
        Assert.True(game.spawner.bloonX.x > left.x && game.spawner.bloonX.y < right.x);
        Assert.True(game.spawner.bloonY.x < views[3].transform.position.y && game.spawner.bloonY.y < views[3].transform.position.y);
        Assert.True(game.spawner.birdX.x > right.x);
    }

    /// <summary>
    /// After the throw, the band's second point sits on the pouch. The second pull goes 70 pixels
    /// left as well as down, so that stone flies right. Eight seconds later no stone is left.
    /// </summary>
    [Fact]
    public void SlingshotThrowsOppositeToThePull()
    {
        Game game = Round();
        Throw(game);
        Assert.True(Assert.Single(Find("Throwables")).GetComponent<Rigidbody>().velocity.y > 5f);
        Assert.Equal(game.pouch.transform.position, game.band.GetPosition(1));
        game.Run("wait 1.5");
        game.Run("touch 270 166 200 40");
        game.Run("wait 0.5");
        Assert.Equal(2, Find("Throwables").Length);
        Assert.True(Find("Throwables")[1].GetComponent<Rigidbody>().velocity.x > 1f);
        game.Run("wait 8");
        Assert.Empty(Find("Throwables"));
    }

    /// <summary>
    /// A press and release at one point is no pull, so nothing is thrown.
    /// </summary>
    [Fact]
    public void TapWithoutPullThrowsNothing()
    {
        Game game = Round();
        game.Run("drag 270 166 270 166");
        game.Run("wait 1");
        Assert.Empty(Find("Throwables"));
    }

    /// <summary>
    /// One plain balloon gives score 1, statsValue[2] and [1] at 1, achievements[0] and [3] at 1,
    /// more health and a +1 text. Assert.False passes on the destroyed balloon, as Unity objects
    /// test false once destroyed.
    /// </summary>
    [Fact]
    public void StonePopsABalloon()
    {
        Game game = Round();
        Balloon balloon = Place(game, 0);
        float health = game.healthSlider.health = 50f;
        Throw(game);
        Assert.False(balloon);
        Assert.Equal(1, game.gameManager.score);
        Assert.True(game.healthSlider.health > health);
        Assert.Equal(new[] { 1, 1 }, new[] { game.gameManager.statsValue[2], game.gameManager.statsValue[1] });
        Assert.Equal(new[] { 1, 1 }, new[] { game.achievement.achievements[0].done, game.achievement.achievements[3].done });
        Assert.Contains("text \"+1\"", game.Show());
        Assert.Equal(game.spawner.loonsMaterial[0], Find("Destory")[0].GetComponent<ParticleSystemRenderer>().material);
        game.Run("wait 1.5");
        Assert.Empty(Find("Destory"));
        // A balloon placed 0.01 under its max is gone within 0.1 seconds without a hit.
        balloon = Place(game, 0, 2f, balloon.max - 0.01f);
        game.Run("wait 0.1");
        Assert.False(balloon);
    }

    /// <summary>
    /// A bird hit adds its points to score and to achievements[3], and one to statsValue[3] and
    /// achievements[1]. It plays the bird's second AudioSource. The bird then falls over a unit in
    /// 0.3 seconds and is gone within 5 more.
    /// </summary>
    [Fact]
    public void StoneHitsABird()
    {
        Game game = Round();
        Bird bird = PlaceBird(game, -3f, 3f);
        Throw(game);
        Assert.Equal(bird.points, game.gameManager.score);
        Assert.Equal(1, game.gameManager.statsValue[3]);
        Assert.Equal(new[] { 1, bird.points }, new[] { game.achievement.achievements[1].done, game.achievement.achievements[3].done });
        Assert.True(bird.gameObject.GetComponents<AudioSource>()[1].isPlaying);
        float y = bird.transform.position.y;
        game.Run("wait 0.3");
        Assert.True(bird.transform.position.y < y - 1f);
        game.Run("wait 5");
        Assert.False(bird);
    }

    /// <summary>
    /// Popping the power 3 balloon also pops the plain one at x 2. Over the next second its
    /// cooldown fill shrinks while at least three balloons with the Screen material appear. A
    /// multiplier taken meanwhile starts near full. By the check after wait 4 the icon is gone, and
    /// the balloon count stops growing.
    /// </summary>
    [Fact]
    public void BalloonScreenClearsThenSpawnsEachTimegap()
    {
        Game game = Round();
        Balloon other = Place(game, 0, 2f);
        Place(game, 3);
        Throw(game);
        Assert.False(other);
        Assert.Contains("power-up: BALLOON SCREEN", game.Show());
        float fill = Fill(game, 3);
        game.Run("wait 1");
        Assert.True(Fill(game, 3) < fill);
        Assert.True(Find("Balloons").Length >= 3);
        Assert.All(Find("Balloons"), b => Assert.Equal("Screen", b.GetComponent<Renderer>().material.name));
        Place(game, 1);
        Throw(game);
        Assert.True(Fill(game, 1) > 0.9f);
        game.Run("wait 4");
        Assert.Equal(-1f, Fill(game, 3));
        int count = Find("Balloons").Length;
        game.Run("wait 1");
        Assert.True(Find("Balloons").Length <= count);
    }

    /// <summary>
    /// Power 4 stops the drain, power 5 sets bloonTimer to powerUps.spawnRate and power 2 slows the
    /// game. Each gives the old value back within five seconds. A balloon at y 0 stays under 0.1
    /// while slowed and rises above 1 once slowed is back to 1.
    /// </summary>
    [Fact]
    public void EachPowerUpsEndGivesBackWhatItChanged()
    {
        Game game = Round();
        float rate = game.healthSlider.rate;
        Place(game, 4);
        Throw(game);
        Assert.Equal(0f, game.healthSlider.rate);
        game.Run("wait 5");
        Assert.Equal(rate, game.healthSlider.rate);
        float bloonTimer = game.spawner.difficulties[0].bloonTimer;
        Place(game, 5);
        Throw(game);
        Assert.Equal(game.powerUps.spawnRate, game.spawner.difficulties[0].bloonTimer);
        game.Run("wait 5");
        Assert.Equal(bloonTimer, game.spawner.difficulties[0].bloonTimer);
        Place(game, 2);
        Throw(game);
        Balloon balloon = Place(game, 0, 2f, 0f);
        game.Run("wait 1");
        Assert.True(balloon.transform.position.y < 0.1f);
        game.Run("wait 4.5");
        Assert.Equal(1f, game.powerUps.slowed);
        game.Run("wait 1");
        Assert.True(balloon.transform.position.y > 1f);
        float birdTimer = game.spawner.difficulties[0].birdTimer;
        game.powerUps.slowSpeed = 0.5f;
        Place(game, 2);
        Throw(game);
        game.Run("wait 1");
        // With slowSpeed 0.5 the bird timer is expected at 50 times its value during slow motion,
        // and back to it after.
        Assert.Equal(birdTimer * 50f, game.spawner.difficulties[0].birdTimer);
        game.Run("wait 5");
        Assert.Equal(birdTimer, game.spawner.difficulties[0].birdTimer);
        //The next difficulty starts while the balloonza lasts
        Place(game, 5);
        Throw(game);
        // Ending must restore difficulty 0's timer, the one it changed, even though the spawner
        // has moved on to difficulty 1.
        game.gameManager.score = 30;
        game.Run("wait 5");
        Assert.Equal(bloonTimer, game.spawner.difficulties[0].bloonTimer);
    }

    /// <summary>
    /// The power 1 balloon scores 2. The next plain balloon then also scores 2 in place of 1, so
    /// score and statsValue[1] reach 4, health rises more than 2 and the text reads +2.
    /// </summary>
    [Fact]
    public void ScoreMultiplierMultipliesPointsAndHealth()
    {
        Game game = Round();
        Place(game, 1);
        Throw(game);
        Assert.Equal(2, game.gameManager.score);
        Place(game, 0);
        float health = game.healthSlider.health = 50f;
        Throw(game);
        Assert.Equal(4, game.gameManager.score);
        Assert.Equal(4, game.gameManager.statsValue[1]);
        Assert.True(game.healthSlider.health > health + 2f);
        Assert.Contains("text \"+2\"", game.Show());
    }

    /// <summary>
    /// Score 30 starts difficulty 1: within 0.1 seconds the spawner index goes from 0 to 1.
    /// </summary>
    [Fact]
    public void NextDifficultyStartsAtItsScore()
    {
        Game game = Round();
        Assert.Equal(0, game.spawner.index);
        game.gameManager.score = 30;
        game.Run("wait 0.1");
        Assert.Equal(1, game.spawner.index);
    }

    /// <summary>
    /// The array is reversed before Load, and after Load the indexes read 0, 1 again.
    /// </summary>
    [Fact]
    public void DifficultiesAreTakenInOrderOfIndex()
    {
        Game game = new Game();
        System.Array.Reverse(game.spawner.difficulties);
        game.Load();
        Assert.Equal(new[] { 0, 1 }, System.Array.ConvertAll(game.spawner.difficulties, d => d.index));
    }

    /// <summary>
    /// With a 0.02 second timer over 9 seconds, more than 120 balloons must come. The wide 0.55 to
    /// 0.85 range for plain ones leaves room for chance.
    /// </summary>
    [Fact]
    public void BalloonsAndBirdsArePickedByProbability()
    {
        Game game = Round();
        game.spawner.canSpawnBloons = true;
        game.spawner.difficulties[0].bloonTimer = 0.02f;
        game.Run("wait 9");
        GameObject[] balloons = Find("Balloons");
        float plain = System.Array.FindAll(balloons, b => b.GetComponent<Balloon>().power == 0).Length / (float)balloons.Length;
        Assert.True(balloons.Length > 120);
        Assert.InRange(plain, 0.55f, 0.85f);
        //A kind with probability 0 never comes
        foreach (GameObject temp in balloons)
        {
            Object.Destroy(temp);
        }
        foreach (Balloons kind in game.spawner.difficulties[0].balloons)
        {
            // Probability 1 for plain kinds and 0 for the rest, and likewise for the two birds,
            // means every new balloon must be plain and every bird the second kind.
            kind.probability = kind.powerUps == 0 ? 1 : 0;
        }
        game.spawner.difficulties[0].birds[0].probability = 0;
        game.spawner.difficulties[0].birds[1].probability = 1;
        game.spawner.difficulties[0].birdTimer = 0.02f;
        game.spawner.canSpawnBird = true;
        game.Run("wait 1");
        Assert.NotEmpty(Find("Balloons"));
        Assert.All(Find("Balloons"), b => Assert.Equal(0, b.GetComponent<Balloon>().power));
        Assert.NotEmpty(Find("Birds"));
        Assert.All(Find("Birds"), b => Assert.Equal(game.spawner.difficulties[0].birds[1].speed, b.GetComponent<Bird>().speed));
    }

    /// <summary>
    /// Health 20 shows ALERT within 0.1 seconds. Ten seconds later the round is over, with high
    /// score 0 and retry offered.
    /// </summary>
    [Fact]
    public void HealthDrainsToAlertThenGameOver()
    {
        Game game = Round();
        game.healthSlider.health = 20f;
        game.Run("wait 0.1");
        Assert.Contains(" ALERT;", game.Show());
        game.Run("wait 10");
        Assert.Contains("game over: high score 0, score 0, retry offered\n", game.Show());
    }

    /// <summary>
    /// A score above the high score of 0 becomes the high score at once, completes achievements[2]
    /// and is saved as the first stats entry.
    /// </summary>
    [Fact]
    public void HigherScoreBecomesTheSavedHighScore()
    {
        Game game = Round();
        game.gameManager.score = 25;
        game.Run("wait 0.1");
        Assert.Equal(25, game.gameManager.highScore);
        Assert.True(game.achievement.achievements[2].achievementDone);
        Assert.Contains("\"stats\":[25,", File.ReadAllText(save));
    }

    /// <summary>
    /// Retry shows the rewardedVideo ad, and the stub reports it finished. The over panel and retry
    /// button hide, health is refilled above 95, and it drains again.
    /// </summary>
    [Fact]
    public void RetryShowsTheRewardedAdAndRefillsOnce()
    {
        Game game = GameOver(Round());
        game.Run("retry");
        Assert.Equal(new[] { "rewardedVideo" }, Advertisement.shown);
        Assert.False(game.over.activeSelf);
        Assert.False(game.gameManager.retry.activeSelf);
        float health = game.healthSlider.health;
        Assert.True(health > 95f);
        game.Run("wait 1");
        Assert.True(game.healthSlider.health < health);
    }

    /// <summary>
    /// Once the one retry is used, a second game over shows no ad. A new round started from home
    /// offers retry again, and its game over shows the video ad.
    /// </summary>
    [Fact]
    public void SecondGameOverWithRetryOfferedShowsTheVideoAd()
    {
        Game game = GameOver(Round());
        game.Run("retry");
        GameOver(game);
        Assert.Equal(new[] { "rewardedVideo" }, Advertisement.shown);
        game.Run("home");
        game.Run("play");
        game.Run("wait 3.5");
        GameOver(game);
        Assert.Equal(new[] { "rewardedVideo", "video" }, Advertisement.shown);
    }

    /// <summary>
    /// Pause sets time scale 0 and silences the bird. A throw while paused makes no stone, and the
    /// bird stays put. Pausing again restores scale 1 and the sound, and a throw works.
    /// </summary>
    [Fact]
    public void PauseStopsTimeSlingshotAndBirdSounds()
    {
        Game game = Round();
        Bird bird = PlaceBird(game, -2f, 6f);
        game.Run("wait 0.1");
        game.Run("pause");
        Assert.Equal(0f, Time.timeScale);
        Assert.False(bird.GetComponent<AudioSource>().isPlaying);
        Vector3 at = bird.transform.position;
        Throw(game);
        Assert.Empty(Find("Throwables"));
        Assert.Equal(at, bird.transform.position);
        game.Run("pause");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(bird.GetComponent<AudioSource>().isPlaying);
        Throw(game);
        Assert.Single(Find("Throwables"));
    }

    /// <summary>
    /// The setup is a retry, then a balloonza and a slow motion in difficulty 1. Pause then home
    /// gives back that difficulty's timers, removes every tagged object, resets score, health and
    /// pouch, ends the multiplier and offers retry again.
    /// </summary>
    [Fact]
    public void HomeClearsAndResetsTheRound()
    {
        Game game = Round();
        PlaceBird(game, -2f, 6f);
        Place(game, 0, 2f);
        Place(game, 1);
        Throw(game);
        GameOver(game);
        game.Run("retry");
        //A balloonza and a slow motion in the next difficulty
        game.gameManager.score = 30;
        game.powerUps.slowSpeed = 0.5f;
        float bloonTimer = game.spawner.difficulties[1].bloonTimer;
        float birdTimer = game.spawner.difficulties[1].birdTimer;
        Place(game, 5);
        Throw(game);
        Place(game, 2);
        Throw(game);
        game.Run("pause");
        game.Run("home");
        Assert.Equal(bloonTimer, game.spawner.difficulties[1].bloonTimer);
        Assert.Equal(birdTimer, game.spawner.difficulties[1].birdTimer);
        foreach (string tag in new[] { "Balloons", "Birds", "Throwables", "Destory" })
        {
            Assert.Empty(Find(tag));
        }
        Assert.Equal(0, game.gameManager.score);
        Assert.Equal(game.healthSlider.startHealth, game.healthSlider.health);
        Assert.Equal(new Vector3(0f, 0f, 0.6f), game.pouch.transform.position);
        Assert.False(game.powerUps.scoreMultiplier);
        Assert.Equal(-1f, Fill(game, 1));
        Assert.True(game.gameManager.retry.activeSelf);
    }

    [Fact]
    public void SettingsStatsAndAchievementsComeBackAtTheNextStart()
    {
        // The values are set straight into fields, and closing options is the only step that can
        // save them. A second Start in the same folder loads them back: music off and silent,
        // stats and achievements kept.
        Game game = Start("intro", "options", "music");
        game.gameManager.statsValue[3] = 4;
        game.achievement.achievements[1].done = 4;
        game.Run("options");
        game = Start();
        Assert.False(game.audioManager.musicActive);
        Assert.False(game.controller.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(4, game.gameManager.statsValue[3]);
        Assert.Equal(4, game.achievement.achievements[1].done);
    }

    [Fact]
    public void UnreadableSaveFileIsIgnored()
    {
        // "not json" makes the stub's FromJson throw ArgumentException. The game is expected to go
        // on with defaults: music on and no games played.
        File.WriteAllText(save, "not json");
        Game game = Start();
        Assert.True(game.audioManager.musicActive);
        Assert.Equal(0, game.gameManager.statsValue[4]);
    }

    [Fact]
    public void KeySWritesTheScreenshot()
    {
        // Debug.Log writes to Console in the stub, so Console output is captured to find Done!!!,
        // and standard output is put back before the asserts. The stub writes an empty
        // ScreenShot.png under the data path.
        StringWriter log = new StringWriter();
        System.Console.SetOut(log);
        Start("intro", "key S");
        System.Console.SetOut(new StreamWriter(System.Console.OpenStandardOutput()) { AutoFlush = true });
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "ScreenShot.png")));
        Assert.Contains("Done!!!", log.ToString());
    }
}
