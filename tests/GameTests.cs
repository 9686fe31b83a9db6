using System;
using System.IO;
using System.Linq;
using System.Threading;
using Firebase;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets a fresh scene from the start's helpers, with the console captured.
/// </summary>
public class GameTests
{
    readonly StringWriter output = new StringWriter();
    readonly GameController game;

    public GameTests()
    {
        // The writer is set before BuildScene, so lines written while the scene is built are
        // captured, such as the analytics start-up lines checked below.
        Console.SetOut(output);
        Program.BuildScene(2);
        // NewScene destroyed the last test's GameController, so the cached instance equals null
        // and Instance finds the new one.
        game = MonoSingleton<GameController>.Instance;
    }

    [Fact]
    public void PiecesLandFreezeJoinTheHandAndScore()
    {
        PiecesController piece = Program.DropPiece();
        // The end material and the click sound come with the contact itself; the score waits for
        // frames.
        Program.Touch(piece, "Bread");
        Assert.All(piece.piecesSlide, part => Assert.Same(piece.endPhysicsMaterial, part.collider.sharedMaterial));
        Assert.Contains("Sound: Click1", output.ToString());
        Assert.Equal(0, game.currentScore);

        Program.RunFrames(1f);
        Assert.All(piece.piecesSlide, part => Assert.True(part.rigibody.isKinematic && part.rigibody.freezeRotation
            && part.rigibody.bodyType == RigidbodyType2D.Kinematic && !part.hingeJoint.enabled));
        Assert.Equal(new[] { piece }, game.hand.pieces);
        Assert.True(game.currentScore == 1 && game.recipe.isAllowSpawn && game.recipe.isCanSpawn);

        // The flags are cleared so the asserts below show that the second piece, landing on the
        // first, sets them again.
        game.recipe.isAllowSpawn = game.recipe.isCanSpawn = false;
        PiecesController second = Program.Play("Pieces");
        Assert.Equal(new[] { piece, second }, game.hand.pieces);
        Assert.True(game.currentScore == 2 && game.recipe.isAllowSpawn && game.recipe.isCanSpawn);
    }

    [Fact]
    public void AFullSkewerMovesTheBottomHandDownWithItsPieces()
    {
        PiecesController first = Program.Play("Bread");
        Program.Play("Pieces");
        float firstY = first.piecesSlide[0].transform.position.y;
        game.recipe.isAllowSpawn = game.recipe.isCanSpawn = false;

        // A third frozen piece takes the hand past allowedNumber 2, and the bottom hand moves down
        // 1.6.
        Program.Touch(Program.DropPiece(), "Pieces");
        Program.RunFrames(0.3f);
        // Midway through the move, the spawn flags are still false.
        Assert.InRange(game.hand.bottomHand.transform.position.y, -1.5f, -0.1f);
        Assert.False(game.recipe.isAllowSpawn || game.recipe.isCanSpawn);

        Program.RunFrames(0.2f);
        // Exact equality holds because the move ends at start plus distance, 0 + -1.6.
        Assert.Equal(-1.6f, game.hand.bottomHand.transform.position.y);
        // Frozen pieces are children of the bottom hand, so the first piece moved the same 1.6.
        Assert.Equal(firstY - 1.6f, first.piecesSlide[0].transform.position.y, 4);
        Assert.True(game.recipe.isAllowSpawn && game.recipe.isCanSpawn);

        // A fourth piece moves the hand down another 1.6.
        Program.Play("Pieces");
        Assert.Equal(-3.2f, game.hand.bottomHand.transform.position.y, 4);
        Assert.Equal(4, game.currentScore);
    }

    [Fact]
    public void TheDeathZoneEndsTheGameOnlyAfterAScore()
    {
        PiecesController early = Program.DropPiece();
        Program.Touch(early, "Death");
        // A destroyed piece equals null through Object's operator; with no score yet, the death
        // zone ends nothing.
        Assert.True(early == null && !game.isGameOver && game.recipe.isAllowSpawn);

        Program.Play("Bread");
        game.recipe.isAllowSpawn = false;
        // Both contacts reach the piece before any frame, after the bread piece has scored 1,
        // which the game-over event carries.
        PiecesController late = Program.Play("Pieces,Death");
        Assert.True(late == null && game.isGameOver && game.recipe.isAllowSpawn);
        Assert.Contains("Firebase LogEvent(GameOver, score, 1)", output.ToString());
    }

    [Fact]
    public void ThePanStopsALandedPieceAndNothingBefore()
    {
        PiecesController piece = Program.DropPiece();
        game.recipe.isAllowSpawn = true;
        // Before any landing, the pan contact leaves hit null and the flag untouched.
        Program.Touch(piece, "Pan");
        Assert.True(piece.hit == null && game.recipe.isAllowSpawn);

        Program.Touch(piece, "Bread");
        Program.Touch(piece, "Pan");
        Program.RunFrames(1f);
        Assert.True(piece.hit == null && !game.recipe.isAllowSpawn && game.hand.pieces.Count == 0 && game.currentScore == 0);
    }

    [Fact]
    public void AMovingPartIsNotTakenAsStopped()
    {
        PiecesController piece = Program.DropPiece();
        Program.Touch(piece, "Bread");
        Transform part = piece.piecesSlide[1].transform;
        // One second of motion at 0.01 per frame keeps the piece from scoring; the next still
        // second scores it.
        for (int frame = 0; frame < 60; frame++)
        {
            part.position = part.position + new Vector3(0f, -0.01f, 0f);
            Engine.Frame(Program.FrameLength);
        }
        Assert.Equal(0, game.currentScore);

        Program.RunFrames(1f);
        Assert.Equal(1, game.currentScore);
    }

    [Fact]
    public void SetColorColoursEveryPart()
    {
        PiecesController piece = Program.DropPiece();
        piece.SetColor(new Color(1f, 0.5f, 0f));
        Assert.All(piece.piecesSlide, part => Assert.Equal(new Color(1f, 0.5f, 0f), part.renderer.color));
    }

    [Fact]
    public void APopupPlaysItsSoundAndSetsOnlyTheHeight()
    {
        Popup popup = Program.OpenPopup(800f, 300f);
        Assert.Contains("Sound: ShowPopup", output.ToString());
        popup.SetHeight(500f);
        Assert.Equal(new Vector2(800f, 500f), popup.GetComponent<RectTransform>().sizeDelta);
    }

    [Fact]
    public void AnalyticsStartsOnlyWithItsDependencies()
    {
        Assert.Contains("SetAnalyticsCollectionEnabled(True)", output.ToString());
        Assert.Contains("SetUserProperty(sign_up_method, Google)", output.ToString());
        Assert.Contains("SetUserId(pnt)", output.ToString());

        output.GetStringBuilder().Clear();
        // The status is static, so it is reset in finally for later tests.
        FirebaseApp.status = DependencyStatus.UnavailableOther;
        try
        {
            new GameObject("FBAnalytics").AddComponent<FBAnalytics>();
            // The error may come after AddComponent returns, so the test waits up to five seconds.
            Assert.True(SpinWait.SpinUntil(() => output.ToString().Contains("Error: Could not resolve"), 5000));
        }
        finally
        {
            FirebaseApp.status = DependencyStatus.Available;
        }
        Assert.DoesNotContain("Firebase Set", output.ToString());
    }

    [Fact]
    public void AnalyticsEventsCarryTheNamesAndParametersTheirCodeBuilds()
    {
        FBAnalytics analytics = MonoSingleton<FBAnalytics>.Instance;
        // Clearing drops earlier lines, so each call below must write exactly one line, in call
        // order.
        output.GetStringBuilder().Clear();
        analytics.TrackPlay(3);
        analytics.TrackButton("Play");
        analytics.TrackClickRateUs("Later");
        analytics.TrackWatchVideoAds("Revive");
        analytics.TrackUnlockItem(7, 12);
        analytics.TrackBuyIAP("gold", 5);
        analytics.TrackBuyIAPSuccess("gold", 6);
        analytics.TrackClickPromotion("Banner");
        analytics.TrackUpdateGame("Update");
        analytics.TrackGamePlayLength(42.5f);
        analytics.TrackFirstGameOver(9f);
        analytics.TrackScreen("Menu", "MenuScreen");
        Assert.Equal(new[]
        {
            "LogEvent(play_3)", "LogEvent(button_play)", "LogEvent(rate_us_later)", "LogEvent(video_revive)",
            "LogEvent(buy_item_7, gameCount=12)", "LogEvent(iap_buy_gold, gameCount=5)", "LogEvent(iap_successgold, gameCount=6)",
            "LogEvent(Promotion, button, Banner)", "LogEvent(UpdateGame, button, Update)", "LogEvent(gameplay, length, 42.5)",
            "LogEvent(FirstGameOver, score, 9)", "SetCurrentScreen(Menu, MenuScreen)",
        }, output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries).Select(line => line.Replace("Firebase ", "")));
    }
}
