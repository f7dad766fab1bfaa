/*
 * Checks the two story books' level tables directly, without playing: progress surviving a
 * restart, the hole layout each Newbie page generates, the gold Zhanguo places, the star
 * thresholds, and what lookups outside the tables return. Book sets DataManager's game mode and
 * returns the manager's matching table, so the mode must be set before each lookup. Junk hands the
 * generators a 4 by 5 grid filled with -1, so a cell they leave unset fails the range checks.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The two story books' tables: saved progress, designed pages, placed gold, stars.</summary>
public class LevelTablesTests
{
    static LevelData_Interface Book(GAMEMODE mode)
    {
        DataManager.LevelDataManager_.GameMode = mode;
        return DataManager.LevelDataManager_.LevelManager;
    }

    static int[,] Junk()
    {
        int[,] pos = new int[4, 5];
        for (int i = 0; i < 4; i++) for (int j = 0; j < 5; j++) pos[i, j] = -1;
        return pos;
    }

    [Theory]
    [InlineData(GAMEMODE.Level_Newbie)]
    [InlineData(GAMEMODE.Level_Zhanguo)]
    public void SavedProgressSurvivesARestart(GAMEMODE mode)
    {
        string dir = TestWorld.Fresh();
        LevelData_Interface book = Book(mode);
        // Changes big level 1 while level 0 stays untouched, so the reload must keep the two
        // apart; ExtData is read first to show the design data returns unchanged.
        LevelDataExt ext = book.GetLevelExtData(1);
        string extData = ext.ExtData;
        ext.Passed = true; ext.Score = 120; ext.BestScore = 300; ext.BestGold = 15;
        book.SaveData();

        TestWorld.Restart(dir);
        book = Book(mode);
        ext = book.GetLevelExtData(1);

        // Object arrays compare element by element, so one assertion covers all five fields in
        // order.
        Assert.Equal(new object[] { true, 120, 300, 15, extData },
            new object[] { ext.Passed, ext.Score, ext.BestScore, ext.BestGold, ext.ExtData });
        Assert.False(book.GetLevelExtData(0).Passed);
    }

    [Fact]
    public void EveryNewbiePageHoldsOneHoleOfItsMark()
    {
        TestWorld.Fresh();
        LevelData_Interface book = Book(GAMEMODE.Level_Newbie);
        for (int b = 0; b < book.LevelExtCount; b++)
        {
            LevelDataExt ext = book.GetLevelExtData(b);
            string[] marks = ext.ExtData.Split(',');
            // Big level b spans pages StartLevel to EndLevel inclusive and needs one mark per
            // page; for StartLevel 5 and EndLevel 9 that is five marks.
            Assert.Equal(ext.EndLevel - ext.StartLevel + 1, marks.Length);
            for (int page = 0; page < marks.Length; page++)
            {
                int level = ext.StartLevel + page, mark = int.Parse(marks[page]);
                int[,] pos = Junk();
                book.GetPageGen(pos, level, 0);

                bool[,] covered = new bool[4, 5];
                int right = 0;
                for (int i = 0; i < 4; i++)
                    for (int j = 0; j < 5; j++)
                    {
                        int code = pos[i, j];
                        // A code is 0 for an empty cell or a two-digit number whose tens digit is
                        // the hole's side length and whose units digit is its mark; a -1 left from
                        // Junk fails here.
                        Assert.True(code == 0 || code >= 10 && code < 40, "level " + level + " cell " + i + "," + j + ": " + code);
                        if (code == 0) continue;
                        if (code % 10 == mark) right++;
                        int size = code / 10;
                        // The code sits at the hole's top-left cell; for example 23 at cell 1,2 is
                        // a 2 by 2 hole of mark 3 covering rows 1-2 and columns 2-3, which must
                        // fit the grid and overlap no other hole.
                        Assert.True(i + size <= 4 && j + size <= 5, "level " + level + ": hole " + code + " leaves the grid");
                        for (int m = 0; m < size; m++)
                            for (int n = 0; n < size; n++)
                            {
                                Assert.False(covered[i + m, j + n], "level " + level + ": holes overlap");
                                covered[i + m, j + n] = true;
                            }
                    }
                // Exactly one hole per page may carry the page's mark, so a page has a single
                // right place to stand.
                Assert.True(right == 1, "level " + level + ": " + right + " holes of mark " + mark);
            }
        }
    }

    [Fact]
    public void ZhanguoPlacedGoldFillsTheGrid()
    {
        TestWorld.Fresh();
        LevelData_Interface book = Book(GAMEMODE.Level_Zhanguo);
        int placed = 0;
        for (int level = 0; level < book.LevelCount; level++)
        {
            if (book.GetLevelData(level).IsGoldAutoGen) continue;
            placed++;
            int[][] layouts = new int[3][];
            HOLETYPE[] holes = { HOLETYPE.BIGHOLE, HOLETYPE.MIDHOLE, HOLETYPE.SMALLHOLE };
            for (int h = 0; h < holes.Length; h++)
            {
                int[,] pos = Junk();
                book.GetGoldGen(pos, level, 0, holes[h]);
                // Flattens the grid row by row into 20 cell values, each required to lie between 0
                // and 3 with at least one coin.
                layouts[h] = pos.Cast<int>().ToArray();
                Assert.All(layouts[h], c => Assert.InRange(c, 0, 3));
                Assert.Contains(layouts[h], c => c > 0);
            }
            // The big-hole and small-hole layouts must differ.
            Assert.NotEqual(layouts[0], layouts[2]);
        }
        // Guards against a table with no placed gold, where the loop would pass without checking
        // anything.
        Assert.True(placed > 0);
    }

    /// <summary>Thresholds for one, two and three stars, as in the books' arrScoreGold_.</summary>
    [Theory]
    [InlineData(GAMEMODE.Level_Newbie, 0, 1, 5, 9)]
    [InlineData(GAMEMODE.Level_Newbie, 1, 2, 6, 10)]
    [InlineData(GAMEMODE.Level_Newbie, 2, 3, 7, 12)]
    [InlineData(GAMEMODE.Level_Zhanguo, 0, 5, 7, 9)]
    [InlineData(GAMEMODE.Level_Zhanguo, 1, 8, 10, 12)]
    [InlineData(GAMEMODE.Level_Zhanguo, 2, 10, 13, 16)]
    public void StarsStartAtEachThreshold(GAMEMODE mode, int bigLevel, int one, int two, int three)
    {
        TestWorld.Fresh();
        LevelData_Interface book = Book(mode);
        int[] thresholds = { one, two, three };
        for (int k = 0; k < 3; k++)
        {
            // For each star k the score is k one gold below its threshold and k + 1 at it; for
            // Newbie big level 0, 4 gold gives 1 star and 5 gives 2.
            Assert.Equal(k, book.GetBigLevelScore(bigLevel, thresholds[k] - 1));
            Assert.Equal(k + 1, book.GetBigLevelScore(bigLevel, thresholds[k]));
        }
        // Zhanguo's pass target is its first star.
        if (mode == GAMEMODE.Level_Zhanguo) Assert.Equal(one.ToString(), book.GetLevelExtData(bigLevel).ExtData);
    }

    [Theory]
    [InlineData(GAMEMODE.Level_Newbie)]
    [InlineData(GAMEMODE.Level_Zhanguo)]
    public void OutsideTheTablesThereIsNothing(GAMEMODE mode)
    {
        TestWorld.Fresh();
        // Constructed directly instead of through DataManager, so its tables are empty until
        // LoadData.
        LevelData_Interface book = mode == GAMEMODE.Level_Newbie ? (LevelData_Interface)new LevelData_Newbie() : new LevelData_Zhanguo();
        Assert.Null(book.GetLevelExtData(0)); // before LoadData
        book.LoadData();

        Assert.Null(book.GetLevelData(-1));
        Assert.Null(book.GetLevelData(book.LevelCount));
        Assert.Null(book.GetLevelExtData(-1));
        Assert.Null(book.GetLevelExtData(book.LevelExtCount));
        // A big level one past the last gives no stars, even with 1000 gold.
        Assert.Equal(0, book.GetBigLevelScore(book.LevelExtCount, 1000));
    }
}
