/*
 * Keeps a coarse occupancy grid of the court for each of two teams and uses it to pick an open
 * spot near a given position. Init works out each cell's share of the court and its world size,
 * then runs a first update. UpdateMethod limits refreshes to about one every 0.1 seconds.
 * UpdateCharaDistribution stamps a weighted square around every character into that team's grid.
 * GetSpacePos sums both grids inside a window and returns the world centre of a least-occupied
 * cell, picked at random among ties.
 */
using System.Collections.Generic;
using UnityEngine;

public class MetaArtificialIntelligence
{
    //キャラの位置判定
    // 0 フィールドの横幅 (25分割配置)
    // 1 フィールドの縦幅 (41分割配置)
    public Vector2 charaDistributionSplitPer;

    //分割1マスあたりのフィールドの大きさ
    public Vector2 charaDistributionSplitSize;

    private float UPDATA_INTERVAl = 0.1f;
    private float updataInterval = 0;
    private static readonly int DISTRIBUTION_SPLIT_NUM_X = 25;
    private static readonly int DISTRIBUTION_SPLIT_NUM_Y = 41;

    public void Init()
    {
        // With the 25 by 41 grid this gives 0.04 and about 0.0244 per cell; dividing a position
        // fraction by these yields a cell index.
        charaDistributionSplitPer.x = 1f / charaDistribution[0].charaDistribution.GetLength(0);
        charaDistributionSplitPer.y = 1f / charaDistribution[0].charaDistribution.GetLength(1);

        // The court's x size is split over 25 columns and its z size over 41 rows; GetSpacePos
        // uses these to map a cell back to world space.
        charaDistributionSplitSize.x = CAC.FM.GetFieldData().CourtSize.x / charaDistribution[0].charaDistribution.GetLength(0);
        charaDistributionSplitSize.y = CAC.FM.GetFieldData().CourtSize.z / charaDistribution[0].charaDistribution.GetLength(1);

        // updataInterval starts at 0, so this first call refreshes at once.
        UpdateMethod();
    }

    public void UpdateMethod()
    {
        //データ更新
        if (updataInterval <= 0f)
        {
            // The countdown restarts before the refresh runs, so refreshes happen roughly every
            // 0.1 seconds rather than every frame.
            updataInterval = UPDATA_INTERVAl;
            UpdateData();
        }
        else
        {
            updataInterval -= Time.deltaTime;
        }

        DebugUpdate();
    }

    public void ResetUpdateInterval()
    {
        updataInterval = 0f;
    }

    public void UpdateData()
    {
        // Returns early in MINI_GAME or GACHA mode.
        if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MINI_GAME) ||
            GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.GACHA))
        {
            return;
        }
    }

    //キャラ位置分布図の更新
    private void UpdateCharaDistribution()
    {
        if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MINI_GAME) ||
            GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.GACHA))
        {
            return;
        }

        // Each team index selects one of the two grids in charaDistribution, which is cleared
        // before it is rebuilt.
        for (int team = 0; team < CAC.MCM.CharaList.Length; team++)
        {
            int[,] distribution = charaDistribution[team].charaDistribution;

            //初期化
            for (int x = 0; x < distribution.GetLength(0); x++)
            {
                for (int y = 0; y < distribution.GetLength(1); y++)
                {
                    distribution[x, y] = 0;
                }
            }

            for (int i = 0; i < CAC.MCM.CharaList[team].charas.Length; i++)
            {
                Vector3 per = CAC.FM.ConvertLocalPosPer(CAC.MCM.CharaList[team].charas[i].GetPos(false), 0);

                // Adding 0.5 offsets x before dividing by the cell fraction: an x fraction of 0
                // gives 0.5 / 0.04 = 12.5, which truncates to column 12, the middle of 25.
                int posX = (int)((per.x + 0.5f) / charaDistributionSplitPer.x);
                int posY = (int)(per.z / charaDistributionSplitPer.y);

                //キャラから離れるほど値を小さくする
                for (int dx = -3; dx <= 3; dx++)
                {
                    for (int dy = -3; dy <= 3; dy++)
                    {
                        if (posX + dx < 0 ||
                            posX + dx >= distribution.GetLength(0) ||
                            posY + dy < 0 ||
                            posY + dy >= distribution.GetLength(1))
                        {
                            continue;
                        }
                        // Weight falls with the larger of the two offsets: the character's own
                        // cell gets 4, the next ring 3, then 2, then 1 at three cells away.
                        // Off-grid cells are skipped, and the weights of nearby characters add up.
                        distribution[posX + dx, posY + dy] += 4 - Mathf.Max(Mathf.Abs(dx), Mathf.Abs(dy));
                    }
                }
            }
        }
    }

    /// <summary>
    /// 指定範囲内でキャラが一番少ない位置を返します。
    /// </summary>
    public Vector3 GetSpacePos(Vector3 _centerPos, int _xRangeMin, int _xRangeMax, int _yRangeMin, int _yRangeMax, int _teamNo)
    {
        Vector3 per = CAC.FM.ConvertLocalPosPer(_centerPos, 0);

        // The range arguments are cell offsets from this centre cell, not absolute cells.
        int centerX = (int)((per.x + 0.5f) / charaDistributionSplitPer.x);
        int centerY = (int)(per.z / charaDistributionSplitPer.y);

        //範囲がフィールド外に出ないようにずらす
        if (centerX + _xRangeMin < 0)
        {
            int shift = Mathf.Abs(centerX + _xRangeMin);
            _xRangeMin += shift;
            _xRangeMax += shift;
        }
        if (centerX + _xRangeMax >= DISTRIBUTION_SPLIT_NUM_X)
        {
            // The window slides back inside the grid without changing its width. Centre column 23
            // with offsets -2 to 3 reaches 26, so shift is 24 - 26 = -2; the offsets become -4 to
            // 1, covering columns 19 to 24.
            int shift = DISTRIBUTION_SPLIT_NUM_X - 1 - (centerX + _xRangeMax);
            _xRangeMin += shift;
            _xRangeMax += shift;
        }
        if (centerY + _yRangeMin < 0)
        {
            int shift = Mathf.Abs(centerY + _yRangeMin);
            _yRangeMin += shift;
            _yRangeMax += shift;
        }
        if (centerY + _yRangeMax >= DISTRIBUTION_SPLIT_NUM_Y)
        {
            int shift = DISTRIBUTION_SPLIT_NUM_Y - 1 - (centerY + _yRangeMax);
            _yRangeMin += shift;
            _yRangeMax += shift;
        }

        List<int[]> candidates = new List<int[]>();
        // Starting at 99 means only cells whose combined weight is below 99 can become candidates.
        int minValue = 99;

        for (int x = _xRangeMin; x <= _xRangeMax; x++)
        {
            for (int y = _yRangeMin; y <= _yRangeMax; y++)
            {
                int cellX = centerX + x;
                int cellY = centerY + y;

                if (cellX < 0 ||
                    cellX >= DISTRIBUTION_SPLIT_NUM_X ||
                    cellY < 0 ||
                    cellY >= DISTRIBUTION_SPLIT_NUM_Y)
                {
                    continue;
                }

                // Both teams' grids are added, so a cell counts as crowded whichever team occupies
                // it.
                int value = charaDistribution[0].charaDistribution[cellX, cellY] + charaDistribution[1].charaDistribution[cellX, cellY];

                if (value < minValue)
                {
                    candidates.Clear();
                    minValue = value;
                    candidates.Add(new int[] { cellX, cellY });
                }
                else if (value == minValue)
                {
                    candidates.Add(new int[] { cellX, cellY });
                }
            }
        }

        Vector3 pos = CAC.FM.GetFieldData().frontLeft.position;

        // With no candidate, the frontLeft position is returned unchanged.
        if (candidates.Count >= 1)
        {
            int select = Random.Range(0, candidates.Count);

            // x starts half a court width left of frontLeft and then moves to the centre of the
            // chosen column. z moves from frontLeft to the centre of the chosen row, and y stays
            // at frontLeft's height.
            pos.x -= charaDistributionSplitSize.x * DISTRIBUTION_SPLIT_NUM_X * 0.5f;
            pos.x += charaDistributionSplitSize.x * (candidates[select][0] + 0.5f);
            pos.z += charaDistributionSplitSize.y * (candidates[select][1] + 0.5f);
        }

        return pos;
    }

    //----------------関数--------------------

    public struct CharacterData
    {
        public int no;
        public float value;
        public string name;

        public CharacterData(int _no, float _value, string _name = "")
        {
            no = _no;
            value = _value;
            name = _name;
        }
    }

    // 0 敵チーム
    // 1 味方チーム
    private List<CharacterData>[] distanceFromBallOrder = new List<CharacterData>[2] {
        new List<CharacterData>(),
        new List<CharacterData>()
    };

    // 0 敵チーム
    // 1 味方チーム
    private List<CharacterData>[] distanceFromBallDropPrediPosOrder = new List<CharacterData>[2] {
        new List<CharacterData>(),
        new List<CharacterData>()
    };

    //---------------メソッド-------------------

    private void DebugUpdate()
    {
    }

    //制限区域の種類
    public enum RestrictedAreaType
    {
        /// <summary>
        /// NONE is the enum's default value, so restrictedArea entries read NONE until they are
        /// assigned.
        /// </summary>
        NONE,

        THROW_IN,    //スローイン
        ALLY_KEEP,   //ゴールキーパーがボールを持っている
    }

    public struct CharaDistribution
    {
        //キャラ位置分布図
        public int[,] charaDistribution;

        public CharaDistribution(int _xSplit, int _ySplit)
        {
            // The grid exists only when this constructor is used; a default CharaDistribution
            // holds a null array.
            charaDistribution = new int[_xSplit, _ySplit];
        }
    }



    // 0 敵チーム
    // 1 味方チーム
    private CharaDistribution[] charaDistribution = new CharaDistribution[2]
    {
        new CharaDistribution(DISTRIBUTION_SPLIT_NUM_X,DISTRIBUTION_SPLIT_NUM_Y),
        new CharaDistribution(DISTRIBUTION_SPLIT_NUM_X,DISTRIBUTION_SPLIT_NUM_Y),
    };

    public struct InRestrictedArea
    {
        public RestrictedAreaType type;

        public Vector3 pos;                           //配置位置
        public float size;                            //配置間隔

        public InRestrictedArea(RestrictedAreaType _type, Vector3 _pos, float _size)
        {
            type = _type;
            pos = _pos;
            size = _size;
        }
    }

    // 0 敵チーム
    // 1 味方チーム
    private float[,] distanceFromBall = new float[2, 11];

    // 0 敵チーム
    // 1 味方チーム
    private float[,] distanceFromBallDropPrediPos = new float[2, 11];

    private Vector3[] ballPosPer = new Vector3[2];

    private float[] distanceFromGoalToBall = new float[2] { 0f, 0f };

    private InRestrictedArea[] restrictedArea = new InRestrictedArea[2];
}
