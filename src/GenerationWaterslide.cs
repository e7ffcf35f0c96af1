/*
 * Builds a closed slide-shaped mesh at runtime. A top grid takes its heights from CalcHeight. A
 * ring of bottom vertices at y = 0 is joined to that grid by four side walls and a two-triangle
 * floor. Start adds MeshFilter, MeshRenderer and MeshCollider and keeps the filter's mesh. Update
 * then regenerates vertices and triangle indices every frame and rewrites that same mesh through
 * CreateMesh. CalcTriangles hard-codes the vertex order that CreateVertices produces, so the two
 * methods must change together.
 */
using System.Collections.Generic;
using UnityEngine;

public class GenerationWaterslide : MonoBehaviour
{
    /// <summary>
    /// Holds the top grid first, row by row (depth × side), then the bottom border vertices; every
    /// index in CalcTriangles assumes exactly this order.
    /// </summary>
    List<Vector3> allVertices; //BezierPathのメッシュ頂点群
    Vector2[] uvs;


    /// <summary>
    /// Six entries per quad, rebuilt together with allVertices so the indices always match the
    /// current vertex count.
    /// </summary>
    int[] indexesOrder;//頂点群から生成する順

    #region 各インスペクター用の変数
    /// <summary>
    /// Spacing along both x and z, so the mesh spans (count - 1) * vertexDistance on each axis,
    /// centred on the object's origin.
    /// </summary>
    [SerializeField]
    [Header("頂点間の距離")]
    float vertexDistance = 1f;

    /// <summary>
    /// The minimum of 2 keeps CalcHeight's division by sideVerticesNum - 1 nonzero and gives each
    /// wall at least one quad.
    /// </summary>
    [SerializeField]
    [Range(2, 255)]
    [Header("横幅の頂点数")]
    int sideVerticesNum;  // 一番外枠から数える

    [SerializeField]
    [Range(2, 255)]
    [Header("奥行きの頂点数")]
    int depthVerticesNum;  // 一番外枠から数える 

    /// <summary>
    /// Depth row indices where the profile switches section, taken as ascending; rows before
    /// division[0] form section 0, even sections are flat and odd sections are slopes.
    /// </summary>
    [SerializeField]
    [Header("頂点の区切りの配列")]
    int[] division = new int[5];

    /// <summary>
    /// Heights of flat sections 0, 2, 4…; slopes ease between neighbouring entries, and an entry
    /// past the end counts as 0.
    /// </summary>
    [SerializeField]
    [Header("平地の高さ")]
    float[] plainHeights = new float[3];

    Mesh mesh; //生成したメッシュ
    MeshRenderer meshRenderer; //生成したメッシュのMeshRenderer
    MeshCollider meshCollider; //生成したmeshのMeshCollider

    [SerializeField]
    [Header("マテリアル")]
    Material material; //生成したメッシュのマテリアル

    [SerializeField]
    [Header("PhysicMaterial")]
    PhysicMaterial physicMaterial;  // 生成したメッシュの物理マテリアル
    #endregion インスペクター用の変数

    // Start is called before the first frame update
    void Start()
    {
        //作成されるバーテックス群
        allVertices = CreateVertices(sideVerticesNum, depthVerticesNum);
        //三角形の作成順序
        indexesOrder = CalcTriangles();

        //バーテックス設定用メッシュとuvを設定
        gameObject.AddComponent<MeshFilter>();
        
        //アタッチしている(MeshFilterが設定されている）オブジェクトのメッシュ
        meshRenderer = gameObject.AddComponent<MeshRenderer>();
        meshCollider = gameObject.AddComponent<MeshCollider>();
        // Reading .mesh gives the filter its own mesh instance (Unity creates one when none is
        // assigned); Update keeps rewriting this same object.
        mesh = GetComponent<MeshFilter>().mesh;

        //メッシュにマテリアル設定
        meshRenderer.material = material; //マテリアル(生成されるメッシュの見た目を指定)
        // The collider is handed the mesh before it has geometry; CreateMesh fills it a few lines
        // later.
        meshCollider.sharedMesh = mesh;  // (当たり判定)
        meshCollider.sharedMaterial = physicMaterial; // (床の滑り)

        //メッシュ生成
        CreateMesh(mesh, allVertices, uvs, indexesOrder);
    }

    // Update is called once per frame
    void Update()
    {
        // The whole mesh is rebuilt each frame from current inspector values, so edits to counts,
        // divisions or heights show while playing; this relies on Start having set meshRenderer
        // and mesh.
        allVertices = CreateVertices(sideVerticesNum, depthVerticesNum);
        //三角形の作成順序
        indexesOrder = CalcTriangles();

        //メッシュにマテリアル設定
        meshRenderer.material = material; //マテリアル(生成されるメッシュの見た目を指定)
        meshCollider.sharedMesh = mesh;  // (当たり判定)
        meshCollider.sharedMaterial = physicMaterial; // (床の滑り)

        //メッシュ生成
        CreateMesh(mesh, allVertices, uvs, indexesOrder);
    }

    /// <summary>
    /// メッシュの頂点設定
    /// </summary>
    /// <param name="sideVerticesNum">横幅の頂点数</param>
    /// <param name="depthVerticesNum">縦幅の頂点数</param>
    /// <returns>頂点の配列</returns>
    List<Vector3> CreateVertices(int sideVerticesNum, int depthVerticesNum)
    {
        //Verticesの要素数計算
        List<Vector3> verticesList = new List<Vector3>(sideVerticesNum * depthVerticesNum 
            + sideVerticesNum * 2 + depthVerticesNum * 2 - 4);

        // 偶数か
        bool isEvenSV = sideVerticesNum % 2 == 0;
        bool isEvenDV = depthVerticesNum % 2 == 0;

        // Pass 0 emits the full top grid; pass 1 emits only the border ring of 2s + 2d - 4
        // vertices, which is why the capacity is their sum. E.g. s = 4, d = 3: 12 + 10 = 22.
        for (int isDown = 0; isDown < 2; ++isDown)
        {
            for (int i = 0; i < depthVerticesNum; ++i)
            {
                for (int j = 0; j < sideVerticesNum; ++j)
                {
                    // 頂点位置とマスが同じ時はスキップ
                    if (isDown == 1 && i > 0 && i < depthVerticesNum - 1)
                    {
                        // Interior bottom vertices are skipped, so pass 1 keeps row 0 and the last
                        // row in full and only the two end columns of each middle row.
                        if (j > 0 && j < sideVerticesNum - 1)
                            continue;
                    }

                    // xとz
                    float x = 0;
                    float z = 0;

                    if (isEvenSV)
                    {
                        // An even count needs a half-step offset to centre, e.g. s = 4 gives x =
                        // -1.5, -0.5, 0.5, 1.5 times vertexDistance.
                        x = ((j - sideVerticesNum / 2f) + 0.5f) * vertexDistance;
                    }
                    else
                    {
                        // For an odd count, integer division puts the middle column at 0, e.g. s =
                        // 5 gives -2 … 2.
                        x = (j - sideVerticesNum / 2) * vertexDistance;
                    }

                    if (isEvenDV)
                    {
                        z = ((i - depthVerticesNum / 2f) + 0.5f) * vertexDistance;
                    }
                    else
                    {
                        z = (i - depthVerticesNum / 2) * vertexDistance;
                    }

                    // yは表面の時のみ算出
                    float y = 0;
                    if (isDown == 0)
                    {
                        // The column goes in as xIndex and the depth row as yIndex.
                        y = CalcHeight(j, i);
                    }
                    else
                        y = 0f;

                    Vector3 pos;
                    pos = new Vector3(x, y, z);

                    verticesList.Add(pos);
                }
            }
        }

        return verticesList;
    }

    /// <summary>
    /// 高さを計算する
    /// </summary>
    /// <param name="xIndex">x軸の座標</param>
    /// <param name="yIndex">y軸の座標</param>
    /// <returns>y座標の高さ</returns>
    float CalcHeight(int xIndex, int yIndex)
    {
        float height = 0;

        // Runs one step past the end: a row at or beyond every boundary reaches i ==
        // division.Length, which always satisfies the test, so every row gets a section.
        for (int i = 0; i < division.Length + 1; ++i)
        {
            // 最後か次の区切りの座標が来たら
            if (i == division.Length || yIndex < division[i])
            {
                // Even sections (before division[0], between division[1] and division[2], …) are
                // flat; odd sections are slopes.
                bool isPlain = (i % 2) == 0;

                if (isPlain)
                {
                    // 平地の区間ならy = 平地の区間の高さ
                    if(plainHeights.Length < (i / 2.0f)+1)
                    {
                        // plainHeights has no entry for this flat section, so it sits at 0.
                        height = 0;
                        break;
                    }
                    height = plainHeights[i / 2];
                    break;
                }
                else
                {
                    // 次の区切りがなかった時（最後）
                    int count = i == division.Length ? depthVerticesNum : division[i];

                    // Slope length in rows, from the previous boundary to the next one, or to
                    // depthVerticesNum for the final section.
                    int sepalateNum = count - division[i - 1];

                    int countPos = yIndex - division[i - 1];

                    // With no next plain height the slope eases down to 0; with five divisions and
                    // three heights this is the final section, i = 5, where 3 < 3.5.
                    if(plainHeights.Length < (i / 2.0f) + 1)
                    {
                        height = CosLerp(plainHeights[i / 2], 0f, 1f / sepalateNum * countPos);
                        break;
                    }
                    // E.g. division starting {2, 4} and row 3: i = 1, length 4 - 2 = 2, position
                    // 1, t = 0.5, so the height lands halfway between plainHeights[0] and
                    // plainHeights[1].
                    height = CosLerp(plainHeights[i / 2], plainHeights[i / 2 + 1], 1f / sepalateNum * countPos);
                    break;
                }
            }
        }

        // xを特殊補間
        if (yIndex >= division[0])
        {
            // Adds a trough across the width: t runs from -0.5 at column 0, through 0 at the
            // middle, to 0.5 at the last column, and CosLerp(0, 3, t) gives 1.5, 0, 1.5, so the
            // edges stand 1.5 above the centre.
            int maxCount = sideVerticesNum - 1;
            height += CosLerp(0, 3, (1f / (maxCount)) * xIndex - 0.5f);
        }
        else
        {
            // Rows before division[0] get a flat +1.5, level with the trough edges further on.
            height += 1.5f;
        }

        return height;
    }

    /// <summary>
    /// Cosを利用した線形補間
    /// </summary>
    /// <param name="start">0の時の値</param>
    /// <param name="end">1の時の値</param>
    /// <param name="time">補間値</param>
    /// <returns>変化量</returns>
    float CosLerp(float start, float end, float time)
    {
        // Time 0 gives angle π (cos -1, result start) and time 1 gives angle 0 (cos 1, result
        // end), a cosine ease in between; time is not clamped, so t = -0.5 still yields start +
        // 1.5 for a span of 3.
        float rotation = (1.0f - time) * Mathf.PI;

        float change = (end - start) * ((1f + Mathf.Cos(rotation)) * 0.5f);

        return start + change;
    }

    
    /// <summary>
    /// Emits quads in a fixed order: top grid, then the front, back, right and left walls, and
    /// finally one floor quad.
    /// </summary>
    int[] CalcTriangles()
    {
        // The array holds (s-1)(d-1) top quads, 2(s-1) + 2(d-1) wall quads and one floor quad, six
        // indices each, so the last write fills its final slot.
        int arrayCount = 0;
        // Trianglesの要素数計算
        int[] triangles = new int[(sideVerticesNum - 1) * (depthVerticesNum - 1) * 6
            + ((sideVerticesNum * 2 + depthVerticesNum * 2 - 4) * 6)
            + 6];

        int leftTop; 
        int rightTop; 
        int leftDown; 
        int rightDown; 

        // 表面
        for ( int i = 0; i < depthVerticesNum - 1; ++i)
        {
            for (int j = 0; j < sideVerticesNum - 1; ++j)
            {
                // 各頂点を計算
                leftTop = i *sideVerticesNum + j;
                rightTop = leftTop + 1;
                leftDown = leftTop + sideVerticesNum;
                rightDown = leftDown + 1;

                // Each grid cell is split along its leftDown–rightTop diagonal into two triangles.
                triangles[arrayCount + 0] = leftDown;
                triangles[arrayCount + 1] = rightTop;
                triangles[arrayCount + 2] = leftTop;
                triangles[arrayCount + 3] = leftDown;
                triangles[arrayCount + 4] = rightDown;
                triangles[arrayCount + 5] = rightTop;
                arrayCount += 6;
            }
        }

        // 各頂点を計算
        int frontLeftTop; // 左上
        int frontRightTop; // 右上
        int frontLeftDown;  // 左下
        int frontRightDown;  // 右下
        // 一番手前の一列
        for ( int i = 0; i < sideVerticesNum - 1; ++i)
        {
            // The front wall joins top row 0 to bottom row 0, whose indices start at s*d because
            // the bottom block follows the top grid.
            frontLeftTop = i;
            frontRightTop = frontLeftTop + 1;
            frontLeftDown = frontLeftTop + sideVerticesNum * depthVerticesNum;
            frontRightDown = frontLeftDown + 1;

            CalcTrianglesPlane(ref triangles, arrayCount, frontLeftTop,
                frontRightTop, frontLeftDown, frontRightDown);

            arrayCount += 6;
        }

        int backLeftTop;
        int backRightTop;
        int backLeftDown;
        int backRightDown;
        // 一番奥の列
        for (int i = 0; i < sideVerticesNum - 1; ++i)
        {
            // Walks the last row from its right end; adding the bottom count 2s + 2d - 4 maps a
            // last-row top vertex to the one below it, since both last rows end their blocks. E.g.
            // s = 4, d = 3: 11 → 21.
            backLeftTop = sideVerticesNum * depthVerticesNum - 1 - i;
            backRightTop = backLeftTop - 1;
            backLeftDown = backLeftTop + sideVerticesNum * 2 + depthVerticesNum * 2 - 4;
            backRightDown = backLeftDown - 1;

            CalcTrianglesPlane(ref triangles, arrayCount, backLeftTop,
                backRightTop, backLeftDown, backRightDown);

            arrayCount += 6;
        }

        int rightLeftTop; int rightRightTop; int rightLeftDown; int rightRightDown;
        // 奥行き右側の列
        for ( int i = 0; i < depthVerticesNum - 1; ++i)
        {
            // Bottom middle rows hold only two vertices, so i*(s-2) is subtracted to land on row
            // i's right bottom vertex. E.g. s = 4, d = 3: i = 0 gives 3 → 15, i = 1 gives 7 → 17.
            rightLeftTop = i * sideVerticesNum + sideVerticesNum - 1;
            rightRightTop = rightLeftTop + sideVerticesNum;
            rightLeftDown = rightLeftTop + sideVerticesNum * depthVerticesNum
                - i * (sideVerticesNum - 2);
            // The next row's right bottom vertex is 2 further in middle rows, but s further when
            // the next row is the full last row; e.g. 15 → 17, then 17 → 21.
            rightRightDown = i < depthVerticesNum - 2 ? rightLeftDown + 2 :
                rightLeftDown + sideVerticesNum;

            CalcTrianglesPlane(ref triangles, arrayCount, rightLeftTop,
                rightRightTop, rightLeftDown, rightRightDown);

            arrayCount += 6;
        }

        int leftLeftTop; int leftRightTop; int leftLeftDown; int leftRightDown;
        // 奥行き左側の列
        for ( int i = 0; i < depthVerticesNum - 1;  ++i)
        {
            // Uses the same mapping for the left column; at i = 0 the row-0 left bottom vertex is
            // s*d, s before the next one. E.g. s = 4, d = 3: i = 0 gives 16 and 12, i = 1 gives 18
            // and 16.
            leftRightTop = (i + 1) * sideVerticesNum;
            leftLeftTop = leftRightTop - sideVerticesNum;
            leftRightDown = leftRightTop + sideVerticesNum * depthVerticesNum
                - i * (sideVerticesNum - 2);
            leftLeftDown = i > 0 ? leftRightDown - 2 : leftRightDown - sideVerticesNum;

            // Corners are passed starting from the next row, the reverse of the right wall, so
            // this mirrored wall's triangles wind the other way.
            CalcTrianglesPlane(ref triangles, arrayCount, leftRightTop,
                leftLeftTop, leftRightDown, leftLeftDown);

            arrayCount += 6;
        }

        // 底面==================================
        int bottomLeftTop = sideVerticesNum * depthVerticesNum + sideVerticesNum * 2
            + depthVerticesNum * 2 - 4 - 1;

        // The floor is flat at y = 0, so one quad over the four bottom corners covers it: the last
        // index (last row, right), last row left, s*d (row 0 left) and row 0 right.
        int bottomRightTop = bottomLeftTop - sideVerticesNum + 1;

        int bottomLeftDown = sideVerticesNum * depthVerticesNum;
        int bottomRightDown = bottomLeftDown + sideVerticesNum - 1;

        CalcTrianglesPlane(ref triangles, arrayCount, bottomLeftTop,
            bottomRightTop, bottomRightDown, bottomLeftDown);

        return triangles;
    }

    /// <summary>
    /// Writes one quad as two triangles sharing the leftTop–rightDown diagonal into six slots from
    /// index; callers advance their own counter by 6.
    /// </summary>
    void CalcTrianglesPlane(ref int[] triangles, int index, int leftTop, int rightTop,
        int leftDown, int rightDown)
    {
        triangles[index + 0] = leftTop;
        triangles[index + 1] = rightTop;
        triangles[index + 2] = rightDown;
        triangles[index + 3] = leftTop;
        triangles[index + 4] = rightDown;
        triangles[index + 5] = leftDown;
    }

    /// <summary>
    /// メッシュ生成
    /// </summary>
    /// <param name="vertices">頂点群</param>
    /// <param name="uvs">回転等</param>
    /// <param name="triangles">三角形順序</param>
    void CreateMesh(Mesh mesh, List<Vector3> vertices, Vector2[] uvs, int[] triangles)
    {
        // Clearing first drops the old triangles, so a vertex list whose size changed since the
        // last frame does not clash with stale indices.
        mesh.Clear();

        // 頂点群と回転などをメッシュに設定
        mesh.SetVertices(vertices);
        // Triangles come after vertices because every index must refer to an existing vertex.
        mesh.triangles = triangles;

        // 法線計算等
        mesh.RecalculateBounds();
        // Bounds and normals are derived from the newly set vertices and triangles, so they must
        // follow those assignments.
        mesh.RecalculateNormals();
    }
}
