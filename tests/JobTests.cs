using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of shared/JOBS.md, through the scene that the example builds, then the rules beside it.
public class JobTests
{
    /// <summary>
    /// The quiz holds two questions, "1234" then "5678". Each call without a folder gets a new
    /// empty one, so no save exists.
    /// </summary>
    static Example Game(string dir = null) =>
        new Example(dir ?? Directory.CreateTempSubdirectory().FullName, "1234", "5678");

    /// <summary>
    /// Each key's sprite name starts with its digit, so this gives the shown order, such as "3142".
    /// </summary>
    static string Digits(Example game) => string.Concat(game.keys.Select(k => k.image.sprite.name[0]));

    /// <summary>
    /// For "3142", the digit '1' is at index 1, giving "k1". A digit not shown gives "k-1", which
    /// Step ignores.
    /// </summary>
    static string KeyOf(Example game, char digit) => "k" + Digits(game).IndexOf(digit);

    [Theory]
    [InlineData(1, "black"), InlineData(2, "blue"), InlineData(3, "gray"), InlineData(4, "green")]
    [InlineData(5, "yellow"), InlineData(6, "broken"), InlineData(0, "default"), InlineData(7, "default")]
    public void PlayerSkin(int selectedCar, string sprite)
    {
        var game = Game();
        LocalSave.instance.selectedCar = selectedCar;
        // One frame is enough, because the skin is applied in the Start of that frame.
        game.Step("");
        Assert.Equal(sprite, game.car.GetComponent<SpriteRenderer>().sprite.name);
    }

    [Theory]
    [InlineData(10, 1)]
    [InlineData(-10, -1)]
    public void ScreenBoundsStopClampAndPushBack(float x, int side)
    {
        var game = Game();
        game.Step("");
        // The view is 10 × 1080 / 1920 = 5.625 units wide. Half of that, less half the default
        // 1-unit sprite, is 2.8125 − 0.5 = 2.3125.
        Assert.Equal(5.625f / 2 - 0.5f, game.car.rightXBoundary, 4);
        game.car.transform.position = new Vector2(x, -3);
        game.Step("");
        // Past an edge, Update pushes back at thrust. Then the same frame's physics moves the car
        // thrust × 0.02 inward from the boundary, as the next line checks.
        Assert.Equal(new Vector2(-side * game.car.thrust, 0), game.car.GetComponent<Rigidbody2D>().velocity);
        Assert.Equal(side * (game.car.rightXBoundary - game.car.thrust * Time.deltaTime), game.car.transform.position.x, 4);
    }

    [Fact]
    public void KeyboardSteersUntilGameOver()
    {
        var game = Game();
        var body = game.car.GetComponent<Rigidbody2D>();
        game.Step("d");
        Assert.Equal(2f, body.velocity.x);
        game.Step("a");
        game.Step("a");
        Assert.Equal(-2f, body.velocity.x);
        // After the crash, the game is over, so "d" leaves the velocity at -2.
        game.Step("crash");
        game.Step("d");
        Assert.Equal(-2f, body.velocity.x);
    }

    [Fact]
    public void TiltMovesTheCarUnlessTutorialOrGameOver()
    {
        var game = Game();
        game.Step("tilt 0.5");
        // One frame at tilt 0.5 moves x by 0.5. The tutorial frame and the frame after the crash
        // leave it there.
        Assert.Equal(0.5f, game.car.transform.position.x, 4);
        game.car.tutorialMode = true;
        game.Step("tilt 0.5");
        game.car.tutorialMode = false;
        game.Step("crash");
        game.Step("tilt 0.5");
        Assert.Equal(0.5f, game.car.transform.position.x, 4);
    }

    [Fact]
    public void TutorialMoveEasesToTheLastTargetAndStops()
    {
        var game = Game();
        // The second target replaces the first. After 1000 frames, the car sits 0.045 to 0.05
        // short of it.
        game.car.Target = new Vector2(2, -2);
        game.car.Target = new Vector2(-1, -1);
        for (int i = 0; i < 1000; i++) game.Step("");
        Assert.InRange(Vector2.Distance(game.car.transform.position, new Vector2(-1, -1)), 0.045f, 0.05f);
    }

    [Theory]
    [InlineData(58, 4, "greenCar", 5, 7), InlineData(50, 3, "grayCar", 7, 10), InlineData(53, 2, "blueCar", 10, 12)]
    [InlineData(30, 5, "yellowCar", 12, 14), InlineData(22, 1, "blackCar", 14, 16), InlineData(48, 0, "redCar", 16, 18)]
    public void EnemySpeedSetsVelocityColourAndSprite(int seed, int colorCar, string sprite, float low, float high)
    {
        var game = Game();
        // Seeded after the scene is built but before the first frame, whose Start makes the enemy
        // draws, so each seed fixes one speed band and colour.
        Random.InitState(seed);
        game.Step("");
        var enemy = game.enemies[0];
        Assert.InRange(enemy.speed, low, high);
        Assert.Equal(new Vector2(0, -enemy.speed), enemy.GetComponent<Rigidbody2D>().velocity);
        Assert.Equal(colorCar, enemy.colorCar);
        Assert.Equal(sprite, enemy.GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void EnemySlowsBehindAnotherAfterItsFirstTrigger()
    {
        var game = Game();
        // After the first bump, enemy 0's speed differs from 5. After the second bump and one more
        // frame, it is 5 and falls 5 × 0.02 = 0.1 in that frame.
        game.Step("bump");
        var enemy = game.enemies[0];
        Assert.NotEqual(5f, enemy.speed);
        game.Step("bump");
        var y = enemy.transform.position.y;
        game.Step("");
        Assert.Equal(5f, enemy.speed);
        Assert.Equal(y - 5 * Time.deltaTime, enemy.transform.position.y, 4);
    }

    [Fact]
    public void EnemiesLeavingThePlayAreaAreDestroyed()
    {
        var game = Game();
        // At the lowest speed in the bands above, 5, enemy 1 falls from y 8 past -6 in 14 / 5 =
        // 2.8 s, which is 140 of these 200 frames.
        for (int i = 0; i < 200; i++) game.Step("");
        Assert.All(game.enemies, enemy => Assert.True(!enemy));
    }

    [Fact]
    public void CrashWrecksTheEnemyAndEndsTheGame()
    {
        var game = Game();
        game.Step("crash");
        var enemy = game.enemies[0];
        Assert.True(enemy.GetComponent<AudioSource>().isPlaying);
        Assert.True(enemy.GetComponent<Animator>().enabled);
        Assert.Equal(enemy.colorCar, enemy.GetComponent<Animator>().GetInteger("SelectedCar"));
        Assert.True(game.control.gameOver);
    }

    [Fact]
    public void EnemyHitWrecksTheOtherAndABoundaryIsSilent()
    {
        var game = Game();
        // A contact with anything tagged Boundary plays no sound.
        game.enemies[0].gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = new GameObject("Wall") { tag = "Boundary" } });
        Assert.False(game.enemies[0].GetComponent<AudioSource>().isPlaying);
        game.Step("bump");
        var other = game.enemies[1].GetComponent<Animator>();
        Assert.True(other.enabled);
        Assert.Equal(game.enemies[1].colorCar, other.GetInteger("SelectedCar"));
        Assert.False(game.control.gameOver);
    }

    [Fact]
    public void QuizKeyboardShufflesTheQuestionsDigits()
    {
        var game = Game();
        Random.InitState(0);
        game.Step("");
        // Seed 0 gives an order other than the question's, yet the same four digits.
        Assert.NotEqual("1234", Digits(game));
        Assert.Equal("1234", string.Concat(Digits(game).Order()));
    }

    [Fact]
    public void RightAnswerScoresAndBringsTheNextQuestion()
    {
        var game = Game();
        game.Step("");
        // '2' is wrong and scores nothing. '1', the first digit, is right and moves to "5678". Its
        // right answer '5' wraps back to "1234".
        game.Step(KeyOf(game, '2'));
        Assert.Equal(0, game.control.score);
        game.Step(KeyOf(game, '1'));
        Assert.Equal(1, game.control.score);
        Assert.Equal("5678", string.Concat(Digits(game).Order()));
        game.Step(KeyOf(game, '5'));
        Assert.Equal("1234", string.Concat(Digits(game).Order()));
    }

    [Fact]
    public void GameOverSavesOnlyAHigherScore()
    {
        var dir = Directory.CreateTempSubdirectory().FullName;
        var game = Game(dir);
        // A score of 0 does not beat 1, so no file is written. The next game, in the same folder,
        // starts a new save with high score 0, so one right answer before the crash is saved.
        LocalSave.instance.highScore = 1;
        game.Step("crash");
        Assert.True(game.control.gameOver);
        Assert.False(File.Exists(Path.Combine(dir, MainMenu.saveFile)));
        game = Game(dir);
        game.Step("");
        game.Step(KeyOf(game, '1'));
        game.Step("crash");
        Assert.Equal(1, JsonUtility.FromJson<LocalSave>(File.ReadAllText(Path.Combine(dir, MainMenu.saveFile))).highScore);
    }

    [Fact]
    public void SaveAndLoadKeepTheInstanceWhenNoFile()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        SaveLoad.Save(new LocalSave { highScore = 7, selectedCar = 3 }, "a.json");
        SaveLoad.Load("a.json");
        // The high score reads back as a long, the car as an int.
        Assert.Equal((7L, 3), (LocalSave.instance.highScore, LocalSave.instance.selectedCar));
        var kept = LocalSave.instance;
        // A missing file leaves the loaded instance in place.
        SaveLoad.Load("missing.json");
        Assert.Same(kept, LocalSave.instance);
    }

    [Fact]
    public void MainMenuLoadsTheSaveOrStartsANewOne()
    {
        var dir = Directory.CreateTempSubdirectory().FullName;
        // selectedCar 2 gives the "blue" skin on the first frame.
        File.WriteAllText(Path.Combine(dir, MainMenu.saveFile), "{\"selectedCar\":2}");
        var game = Game(dir);
        game.Step("");
        Assert.Equal("blue", game.car.GetComponent<SpriteRenderer>().sprite.name);
        // A new folder has no save, so the menu starts a new one with car 0.
        Game();
        Assert.Equal(0, LocalSave.instance.selectedCar);
    }

    [Fact]
    public void ErrorPanelShowsItsBackdropAndExitClosesAll()
    {
        var game = Game();
        // Activating the panel shows its backdrop. Exit hides the backdrop, the leaderboard and
        // the panel.
        game.Step("error");
        Assert.True(game.errorPanel.backPanel.activeSelf);
        game.Step("exit");
        Assert.False(game.errorPanel.backPanel.activeSelf || game.menu.leaderboard.activeSelf || game.errorPanel.gameObject.activeSelf);
    }
}
