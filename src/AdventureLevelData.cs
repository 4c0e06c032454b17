/*
 * Keeps adventure-mode level data as static state: a chunk table for each level, two 26-entry
 * requirement tables, and the currently selected level and scene. SetLevel records a selection,
 * switches GameState into adventure mode and points iCurrentChunkOrder at the matching level
 * table. Per-level star results are read and written through PlayerPrefs under a key built from a
 * fixed prefix and the level number. A read returns -1 when nothing is saved.
 */
using UnityEngine;

public class AdventureLevelData {

    /// <summary>
    /// Key prefix for star results, so level 12 is stored under "levelstar_12".
    /// </summary>
    private static string LEVELSTAR_PREFIX = "levelstar_";

    public static int iCurrentScene = 1;
    public static int iCurrentLevel = 1;
    /// <summary>
    /// Null until SetLevel matches a level from 1 to 26. It is given the table array itself, not a
    /// copy, so writing into it also changes that level's table for every later SetLevel.
    /// </summary>
    public static int[] iCurrentChunkOrder;

    /// <summary>
    /// Each chunk table lists the chunk numbers 1 to N for one level. Levels 1 and 2 hold a single
    /// chunk, and level 22 holds the most, with eight.
    /// </summary>
    public static int[] tutorialChunkOrder = new int[]{1, 2, 3, 4};
    public static int[] level1ChunkOrder = new int[]{1};
    public static int[] level2ChunkOrder = new int[]{1};
    public static int[] level3ChunkOrder = new int[]{1, 2, 3};
    public static int[] level4ChunkOrder = new int[]{1, 2, 3};
    public static int[] level5ChunkOrder = new int[]{1, 2, 3};

    public static int[] level6ChunkOrder = new int[]{1, 2};
    public static int[] level7ChunkOrder = new int[]{1, 2, 3, 4};
    public static int[] level8ChunkOrder = new int[]{1, 2, 3, 4, 5};
    public static int[] level9ChunkOrder = new int[]{1, 2, 3, 4};
    public static int[] level10ChunkOrder = new int[]{1, 2, 3, 4, 5, 6};

    public static int[] level11ChunkOrder = new int[]{1, 2, 3, 4, 5, 6};
    public static int[] level12ChunkOrder = new int[]{1, 2, 3, 4};
    public static int[] level13ChunkOrder = new int[]{1, 2, 3, 4, 5, 6};
    public static int[] level14ChunkOrder = new int[]{1, 2, 3, 4, 5, 6, 7};
    public static int[] level15ChunkOrder = new int[]{1, 2, 3, 4, 5, 6, 7};

    public static int[] level16ChunkOrder = new int[]{1, 2, 3, 4, 5, 6};
    public static int[] level17ChunkOrder = new int[]{1, 2, 3, 4, 5};
    public static int[] level18ChunkOrder = new int[]{1, 2, 3, 4, 5};
    public static int[] level19ChunkOrder = new int[]{1, 2, 3, 4, 5};
    public static int[] level20ChunkOrder = new int[]{1, 2, 3, 4, 5, 6};
    public static int[] level21ChunkOrder = new int[]{1, 2, 3, 4, 5, 6, 7};
    public static int[] level22ChunkOrder = new int[]{1, 2, 3, 4, 5, 6, 7, 8};

    public static int[] level23ChunkOrder = new int[]{1, 2, 3, 4, 5};
    public static int[] level24ChunkOrder = new int[]{1, 2, 3, 4, 5, 6};
    public static int[] level25ChunkOrder = new int[]{1, 2, 3, 4};
    public static int[] level26ChunkOrder = new int[]{1, 2, 3, 4};


    /// <summary>
    /// Both requirement tables hold 26 values, the same count as the level1 to level26 tables that
    /// SetLevel chooses from.
    /// </summary>
    public static int[] levelStarReq = new int[]{
        20, 30, 40, 50, 268,
        150, 250, 150, 200, 280,
        300, 320, 280, 350, 320,
        150, 400, 450, 580, 500,
        450, 500, 320, 380, 400, 500};
    public static int[] levelMonsterReq =  new int[]{
        0, 2, 2, 2, 8,
        14, 9, 21, 16, 17,
        24, 10, 20, 19, 19,
        19, 15, 16, 8, 21,
        10, 18, 22, 14, 28, 28};

    /// <summary>
    /// Returns -1 when the level has no stored value, so a level with no result is told apart from
    /// a saved result of 0.
    /// </summary>
    public static int LoadLevelStar(int level) {
        return PlayerPrefs.GetInt(LEVELSTAR_PREFIX + level.ToString(), -1);
    }

    /// <summary>
    /// Writes into PlayerPrefs without calling PlayerPrefs.Save. The value reaches disk only at a
    /// later Save call or when Unity saves PlayerPrefs on quit.
    /// </summary>
    public static void SaveLevelStar(int level, int star) {
        PlayerPrefs.SetInt(LEVELSTAR_PREFIX + level.ToString(), star);
    }

    /// <summary>
    /// Sets the mode flag, the level and the scene before choosing the chunk table, so those three
    /// change even when the level has no table. For a level outside 1 to 26 no branch runs, and
    /// iCurrentChunkOrder keeps its previous array, or stays null if none was set. Example:
    /// SetLevel(8, 2) leaves iCurrentLevel 8, iCurrentScene 2, and iCurrentChunkOrder pointing at
    /// {1, 2, 3, 4, 5}.
    /// </summary>
    public static void SetLevel(int level, int sceneId) {
        GameState.isAdventureMode = true;
        iCurrentLevel = level;
        iCurrentScene = sceneId;
        if (level == 1) {
            iCurrentChunkOrder = level1ChunkOrder;
        }else if (level == 2) {
            iCurrentChunkOrder = level2ChunkOrder;
        }else if (level == 3) {
            iCurrentChunkOrder = level3ChunkOrder;
        }else if (level == 4) {
            iCurrentChunkOrder = level4ChunkOrder;
        }else if (level == 5) {
            iCurrentChunkOrder = level5ChunkOrder;
        }else if (level == 5) {
            iCurrentChunkOrder = level5ChunkOrder;
        }else if (level == 6) {
            iCurrentChunkOrder = level6ChunkOrder;
        }else if (level == 7) {
            iCurrentChunkOrder = level7ChunkOrder;
        }else if (level == 8) {
            iCurrentChunkOrder = level8ChunkOrder;
        }else if (level == 9) {
            iCurrentChunkOrder = level9ChunkOrder;
        }else if (level == 10) {
            iCurrentChunkOrder = level10ChunkOrder;
        }else if (level == 11) {
            iCurrentChunkOrder = level11ChunkOrder;
        }else if (level == 12) {
            iCurrentChunkOrder = level12ChunkOrder;
        }else if (level == 13) {
            iCurrentChunkOrder = level13ChunkOrder;
        }else if (level == 14) {
            iCurrentChunkOrder = level14ChunkOrder;
        }else if (level == 15) {
            iCurrentChunkOrder = level15ChunkOrder;
        }else if (level == 16) {
            iCurrentChunkOrder = level16ChunkOrder;
        }else if (level == 17) {
            iCurrentChunkOrder = level17ChunkOrder;
        }else if (level == 18) {
            iCurrentChunkOrder = level18ChunkOrder;
        }else if (level == 19) {
            iCurrentChunkOrder = level19ChunkOrder;
        }else if (level == 20) {
            iCurrentChunkOrder = level20ChunkOrder;
        }else if (level == 21) {
            iCurrentChunkOrder = level21ChunkOrder;
        }else if (level == 22) {
            iCurrentChunkOrder = level22ChunkOrder;
        }else if (level == 23) {
            iCurrentChunkOrder = level23ChunkOrder;
        }else if (level == 24) {
            iCurrentChunkOrder = level24ChunkOrder;
        }else if (level == 25) {
            iCurrentChunkOrder = level25ChunkOrder;
        }else if (level == 26) {
            iCurrentChunkOrder = level26ChunkOrder;
        }
    }
}
