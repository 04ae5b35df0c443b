using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests
{
    static int Code(int row, int col) => PlayTests.Code(row, col);

    [Fact]
    public void VictoryNeedsEveryCellGoldOrNoCellAndIgnoresCellsOffTheBoard()
    {
        var game = PlayTests.Play(stage: 5);
        StageManager stage = StageManager.GetInstance();
        stage.SetBackgroundGold(8, 0);
        stage.SetBackgroundGold(0, -1);
        Assert.False(stage.BackgroundBlockGold(8, 0));
        for (int r = 1; r < 8; r++)
            for (int c = 0; c < 8; c++)
                stage.SetBackgroundGold(r, c);
        Assert.False(GameEngine.GetInstance().GamePendingEnd());
        for (int c = 0; c < 8; c++)
            stage.SetBackgroundGold(0, c);
        Assert.True(GameEngine.GetInstance().GamePendingEnd());
    }

    [Fact]
    public void HintArrowStandsOnTheSideOfTheJewelToSwapWith()
    {
        var game = PlayTests.Play();
        GameHint hint = GameHint.GetInstance();
        Vector3 at = GameEngine.GetInstance().GetCubePosition(3, 3);
        (int direction, float dx, float dy, float angle)[] sides = {
            (GameEngine.HINT_DRECTION_LEFT, -40, 0, 180), (GameEngine.HINT_DRECTION_RIGHT, 40, 0, 0),
            (GameEngine.HINT_DRECTION_UP, 0, 40, 90), (GameEngine.HINT_DRECTION_DOWN, 0, -40, 270) };
        foreach (var side in sides)
        {
            hint.Show(3, 3, side.direction);
            Assert.Equal(at.x + side.dx, hint.transform.localPosition.x, 3);
            Assert.Equal(at.y + side.dy, hint.transform.localPosition.y, 3);
            Assert.Equal(side.angle, hint.transform.localEulerAngles.z, 1);
        }
    }

    [Fact]
    public void IceLosesOneLayerForEachMatchBesideIt()
    {
        for (int seed = 1; ; seed++)
        {
            var game = PlayTests.Play(stage: 5, seed: seed);
            var move = Board.Moves().FirstOrDefault(m => Board.LineCells(m).Any(cell => cell.Item1 == 1 && Code(0, cell.Item2) >= 10));
            if (move.dir == null) continue;
            int col = Board.LineCells(move).First(cell => cell.Item1 == 1 && Code(0, cell.Item2) >= 10).Item2;
            int before = Code(0, col);
            game.Do($"swipe {move.row} {move.col} {move.dir}", "wait 0.5");
            Assert.Equal(before == 10 ? 0 : before - 1, Code(0, col));
            return;
        }
    }

    [Fact]
    public void EveryEighthStageEndsInTheChapterViewAndTheLastInCongratulations()
    {
        var game = PlayTests.Play(stage: 8);
        PlayTests.Win(game);
        game.Do("wait 25");
        Assert.Equal(9, UserManager.GetInstance().Stage);
        Assert.Contains("label UI Root/ChapterView/ChapterLabel: Chapter 1\\nComplete!", game.Screen());
        Assert.Contains("view 6", game.Do("tap ChapterOKButton", "show"));

        game = PlayTests.Play(stage: 128);
        PlayTests.Win(game);
        game.Do("wait 25");
        Assert.Contains("view 7", game.Screen());
        string end = game.Do("tap ChapterOKButton", "show");
        Assert.Contains("view 1", end);
        Assert.Contains("Message-Label: Wow! You cleared all the levels!", end);
    }
}
