/*
 * Generates an endless road ahead of a followed car. Each GenerateRoadSegment call samples a
 * quadratic curve into rows. It appends matching vertices to the road, wall and sidewalk lists,
 * adds lane centre points to four lists and spawns buildings on both sides; UpdateMesh then
 * rebuilds every mesh from those lists. The road and both wall lists hold two vertices per row, so
 * one index pattern serves all three. Awake builds eight segments, each continuing from
 * lastPosition and lastAngle. Start picks the active car and runs a per-frame coroutine that drops
 * the oldest segment and its buildings once the car is far enough along, then appends a new
 * segment.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class BP_RoadBuilder : BP_Singleton<BP_RoadBuilder>
{
  /// <summary>
  /// Lane centres as fractions of roadWidth, measured from the left edge toward the right edge;
  /// four equal lanes each take a quarter, so the centres sit at 1/8, 3/8, 5/8 and 7/8.
  /// </summary>
  private const float lane1Centre = .125f;
  private const float lane2Centre = .375f;
  private const float lane3Centre = .625f;
  private const float lane4Centre = .875f;

    /// <summary>
    /// Carries the MeshFilter, MeshRenderer and MeshCollider that Awake looks up and wires to the
    /// road mesh.
    /// </summary>
    [SerializeField] public GameObject roadObject;
    /// <summary>
    /// Full distance between the two road edges; each edge sits roadWidth/2 from the curve, while
    /// sidewalks and buildings reach out to roadWidth from it.
    /// </summary>
    [SerializeField] public float roadWidth;
    /// <summary>
    /// How far the sidewalk top is raised above the road edge.
    /// </summary>
    public float sideWalkHeight;

    private Mesh mesh;

    private MeshFilter meshFilter;
    private MeshCollider meshCollider;

    [SerializeField] public Material material;

    /// <summary>
    /// End point and heading, in degrees around Y, of the most recent segment; the next segment
    /// starts from them so segments join without gaps.
    /// </summary>
    private Vector3 lastPosition;
    private float lastAngle;
    private bool lastWasCurb = false;

    [Space] 
    [SerializeField]
    public GameObject leftWall;
    private Mesh leftWallMesh;

    private MeshCollider roadSideLeftCollision;

    [Space]
    [SerializeField]
    public GameObject rightWall;
    private Mesh rightWallMesh;

    private MeshCollider roadSideRightCollision;
    
    [Space]
    [SerializeField]
    public Transform followerObject;


    /// <summary>
    /// Tracks Vertex.Count. Zero means no road yet, so the first segment emits its row 0 while
    /// later segments skip it and share the previous segment's last row; recycling lowers it by 40.
    /// </summary>
    private int startingVertexCount;

    /// <summary>
    /// Road vertices, two per row, right edge then left edge, so even indices are right and odd
    /// indices are left. Each wall list gets an edge point and a point 5 units above it per row,
    /// which lets the wall triangles reuse the road's indices.
    /// </summary>
    private List<Vector3> Vertex = new List<Vector3>();
    private List<Vector3> LeftWallVertex = new List<Vector3>();
    private List<Vector3> RightWallVertex = new List<Vector3>();

    /// <summary>
    /// V alternates between 0 and 1 from row to row, so the texture repeats once per pair of rows;
    /// U is 1 on the right edge and 0 on the left.
    /// </summary>
    private List<Vector2> UV_MaterialDisplay = new List<Vector2>();

    public List<int> Triangles = new List<int>();
    public List<int> LeftWallTriangle = new List<int>();
    public List<int> RightWallTriangle = new List<int>();

    [System.Serializable]
    public class BuildingTransform
    {
        public Vector3 position;
        public Quaternion angle;
    }

    /// <summary>
    /// Building spots collected while a segment's rows are generated; the same GenerateRoadSegment
    /// call spawns buildings at them and clears both lists.
    /// </summary>
    public List<BuildingTransform> rightBuildingPositions;
    public List<BuildingTransform> leftBuildingPositions;

    [SerializeField]
    public GameObject rightSideWalk;
    private Mesh rightSideWalkMesh;
    private MeshFilter rightSideWalkMeshFilter;

    /// <summary>
    /// Three vertices per row: the road edge, that point raised by sideWalkHeight, and the raised
    /// outer point at roadWidth from the curve.
    /// </summary>
    private List<Vector3> rightSideWalkVertex = new List<Vector3>();
    private List<Vector2> rightSideWalkUV = new List<Vector2>();
    private List<int> rightSideWalkTriangles = new List<int>();

    [SerializeField]
    public GameObject leftSideWalk;
    private Mesh leftSideWalkMesh;
    private MeshFilter leftSideWalkMeshFilter;

    private List<Vector3> leftSideWalkVertex = new List<Vector3>();
    private List<Vector2> leftSideWalkUV = new List<Vector2>();
    private List<int> leftSideWalkTriangles = new List<int>();

    /// <summary>
    /// One centre point per lane for each generated row, added in step with the road rows.
    /// </summary>
    [HideInInspector]
    public List<Vector3> pointsLane1 = new List<Vector3>();
    [HideInInspector]
    public List<Vector3> pointsLane2 = new List<Vector3>();
    [HideInInspector]
    public List<Vector3> pointsLane3 = new List<Vector3>();
    [HideInInspector]
    public List<Vector3> pointsLane4 = new List<Vector3>();

    /// <summary>
    /// Spawned buildings in spawn order, so the oldest segment's buildings sit at the front when
    /// recycling removes them.
    /// </summary>
    private List<UnityEngine.Object> instantiatedBuildings = new List<UnityEngine.Object>();

    /// <summary>
    /// Creates the meshes and wires them to the filters and colliders. It then builds the initial
    /// road from lastPosition and lastAngle, both still zero, so the road starts at the origin
    /// heading along +Z.
    /// </summary>
    private void Awake()
    {
                                                                            //NEW OBJECTS
        mesh = new Mesh();
        meshFilter = roadObject.transform.GetComponent<MeshFilter>();
        meshCollider = roadObject.transform.GetComponent<MeshCollider>();

        rightSideWalkMesh = new Mesh();
        rightSideWalkMeshFilter = rightSideWalk.transform.GetComponent<MeshFilter>();

        leftSideWalkMesh = new Mesh();
        leftSideWalkMeshFilter = leftSideWalk.transform.GetComponent<MeshFilter>();

        leftWallMesh = new Mesh();
        roadSideLeftCollision = leftWall.transform.GetComponent<MeshCollider>();

        rightWallMesh = new Mesh();
        roadSideRightCollision = rightWall.transform.GetComponent<MeshCollider>();

        //JUST IN CASE AN OBJECT IS MISSING
        if (!meshFilter || !roadObject.transform.GetComponent<MeshRenderer>())
        {
            roadObject.transform.gameObject.AddComponent<MeshFilter>();
            roadObject.transform.gameObject.AddComponent<MeshRenderer>();
            meshFilter = roadObject.transform.GetComponent<MeshFilter>();
        }

        // This mesh object stays assigned; UpdateMesh clears and refills it in place.
        meshFilter.mesh = mesh;

        meshCollider.sharedMesh = mesh;

        mesh.name = "MyOwnObject";

        roadSideLeftCollision.sharedMesh = leftWallMesh;
        leftWallMesh.name="LeftWallCollider";
        roadSideRightCollision.sharedMesh = rightWallMesh;
        rightWallMesh.name = "RightWallCollider";

        // Three straight segments come first, so the start of the road does not bend.
        for (int i = 0; i < 3; i++)
        {
            int segmentCount = 2;

            GenerateRoadSegment(lastPosition, lastAngle, (segmentCount * 10), false, segmentCount * 10);
        }

        //ACTUAL ROAD SEGMENTS
        for (int i = 0; i < 5; i++)
        {
            int segmentCount = 2;
            // Random.Range with ints excludes 100, so rand > 75 matches 76 to 99, which makes 24
            // of every 100 segments curve.
            var rand = Random.Range(0, 100);

            GenerateRoadSegment(lastPosition, lastAngle, (segmentCount * 10), rand > 75, segmentCount * 10);
        }

        // ReturnValidPoint compares this sum with itself plus the new z, so its outcome depends
        // only on the sign of that z; this clears the sum built up by the initial segments.
        lastGoodOffsetZPosition = 0;
    }

    /// <summary>
    /// Total road vertices cut from the front, 40 per recycle; a value of 40 marks the first
    /// recycle, which removes the first segment.
    /// </summary>
    public int cutFromRoad;

    /// <summary>
    /// Random.Range with ints excludes the upper bound, so every index of the array can be picked.
    /// </summary>
    public Building randomBuilding
    {
        get
        {

            return buildings[Random.Range(0, buildings.Length)];

        }
    }

    public Building randomBuilding2
    {
        get
        {

            return buildings2[Random.Range(0, buildings2.Length)];
        }
    }
    public Building randomBuilding3
    {
        get
        {

            return buildings3[Random.Range(0, buildings3.Length)];
        }
    }

    /// <summary>
    /// Follows the first car that is active in the hierarchy and only then starts the recycling
    /// loop, which reads followerObject.
    /// </summary>
    private void Start()
    {
        foreach (var Car in ChangeCar.Instance.Cars)
        {
            if (Car.gameObject.activeInHierarchy)
            {
                followerObject = Car.transform;
                break;
            }

        }
        StartCoroutine(CheckRecycling());
    }

    /// <summary>
    /// Runs once per frame. With two vertices per row, a roadIndex above 60 means the follower is
    /// past row 30, more than one 20-row segment in. The oldest segment is then dropped and a new
    /// one appended, which keeps the road length constant.
    /// </summary>
    IEnumerator CheckRecycling()
    {
        while (true)
        {
            yield return null;

            roadIndex = Vertex.IndexOf(Vertex.FirstOrDefault(x => Vector3.Distance(x, followerObject.transform.position) <= roadWidth));

            
            if (roadIndex > 60)
            {
                // A segment after the first adds 20 rows: 40 road vertices, 40 UVs, 40 vertices
                // per wall and 60 per sidewalk. It also adds 120 indices each for the road and
                // walls and 240 per sidewalk; the same amounts are cut here.
                var remove = Mathf.Min(Vertex.Count, 40);
                Vertex.RemoveRange(0, remove);
                cutFromRoad += 40;

                remove = Mathf.Min(Triangles.Count, 120);
                Triangles.RemoveRange(0, remove);

                // The remaining indices shift down by the number of removed vertices so they still
                // point at the same vertices; for example index 40, the first vertex after the
                // cut, becomes 0.
                for (int i = 0; i < Triangles.Count; i++)
                {
                    Triangles[i] = Triangles[i] - 40;
                }

                // Keeps startingVertexCount equal to Vertex.Count, which GenerateRoadSegment uses
                // to find rowStart.
                startingVertexCount -= 40;

                remove = Mathf.Min(UV_MaterialDisplay.Count, 40);
                UV_MaterialDisplay.RemoveRange(0, remove);

                remove = Mathf.Min(LeftWallVertex.Count, 40);
                LeftWallVertex.RemoveRange(0, remove);

                remove = Mathf.Min(LeftWallTriangle.Count, 120);
                LeftWallTriangle.RemoveRange(0, remove);
                for (int i = 0; i < LeftWallTriangle.Count; i++)
                {
                    LeftWallTriangle[i] = LeftWallTriangle[i] - 40;
                }

                RightWallVertex.RemoveRange(0, 40);

                RightWallTriangle.RemoveRange(0, 120);
                for (int i = 0; i < RightWallTriangle.Count; i++)
                {
                    RightWallTriangle[i] = RightWallTriangle[i] - 40;
                }

                //SideWalks
                leftSideWalkVertex.RemoveRange(0, 60);
                // Sidewalk rows hold three vertices, so 20 rows are 60 vertices, and their 20 quad
                // pairs take 240 indices.
                leftSideWalkTriangles.RemoveRange(0, 240);
                leftSideWalkUV.RemoveRange(0, 60);
                for (int i = 0; i < leftSideWalkTriangles.Count; i++)
                {
                    leftSideWalkTriangles[i] = leftSideWalkTriangles[i] - 60;
                }

                rightSideWalkVertex.RemoveRange(0, 60);
                rightSideWalkTriangles.RemoveRange(0, 240);
                rightSideWalkUV.RemoveRange(0, 60);
                for (int i = 0; i < rightSideWalkTriangles.Count; i++)
                {
                    rightSideWalkTriangles[i] = rightSideWalkTriangles[i] - 60;
                }

                // The meshes are rebuilt from the trimmed lists here and again at the end of
                // GenerateRoadSegment.
                UpdateMesh();


                int segmentCount = 2;
                var rand = Random.Range(0, 100);
                // Appending one segment restores the rows removed above.
                GenerateRoadSegment(lastPosition, lastAngle, (segmentCount * 10), rand > 75, segmentCount * 10);

                // A segment after the first places buildings at rows 3, 6, ..., 18. That is 6 per
                // side, 12 in all. The first segment also places them at row 0, 14 in all.
                int placed = cutFromRoad == 40 ? 7 * 2 : 6 * 2;
                for (int i = 0;i < placed; i++)
                {
                    Destroy(instantiatedBuildings[i]);
                }

                instantiatedBuildings.RemoveRange(0, placed);
            }
        }
    }

    /// <summary>
    /// Samples a quadratic curve from startingPosition through point2 to point3 at roadSegments + 1
    /// rows, with t = i / roadSegments. Example with angled false and distance 20: the move
    /// direction equals the current heading, so point2 lies 20 units ahead and point3 40 units
    /// ahead, giving a straight 40-unit piece of 20 quads. When angled, point3 is bent by the
    /// random angle, and the heading blends linearly from startingAngle to the new angle across the
    /// rows.
    /// </summary>
    private void GenerateRoadSegment(Vector3 startingPosition, float startingAngle, float distance, bool angled, int roadSegments)
    {
        Vector3 sameAngle = Quaternion.AngleAxis(startingAngle, Vector3.up) * Vector3.forward;

        Vector4 moveDirectionVector = ReturnValidPoint( angled, startingAngle);

        float angle = 0;

        if (angled)
        {
            angle = startingAngle + moveDirectionVector.w;
        }
        else
        {
            angle = startingAngle;
        }

        Vector3 point3 = startingPosition + new Vector3(moveDirectionVector.x, moveDirectionVector.y, moveDirectionVector.z) * distance + sameAngle * distance;

        Vector3 point2 = startingPosition + sameAngle * distance;

        // Triangles start at the previous segment's last sidewalk row, three vertices back; after
        // the first segment's 63 vertices this is 60.
        int rightSidewalkBeginningCount = rightSideWalkVertex.Count == 0 ? rightSideWalkVertex.Count : rightSideWalkVertex.Count - 3;

        // Only the very first segment emits row 0; later segments start at row 1 because their row
        // 0 is the previous segment's last row.
        for (int i = startingVertexCount == 0 ? 0 : 1; i < roadSegments + 1; i++)
        {
            // Vector3.right turned by this row's blended heading; at heading 0 the right edge lies
            // toward +X.
            Vector3 normal = Quaternion.AngleAxis(GetAngle(startingAngle, angle, 1f / roadSegments * i), Vector3.up) * Vector3.right;

            var right = GetPoint(startingPosition, point2, point3, 1f / roadSegments * i) + normal * (roadWidth / 2);

            Vertex.Add(right);
            RightWallVertex.Add(right);
            RightWallVertex.Add(right + new Vector3(0, 5, 0));

            rightSideWalkVertex.Add(right);
            rightSideWalkVertex.Add(right + new Vector3(0, sideWalkHeight, 0));
            rightSideWalkVertex.Add(GetPoint(startingPosition, point2, point3, 1f / roadSegments * i) + normal * roadWidth + new Vector3(0, sideWalkHeight, 0));

            var left = GetPoint(startingPosition, point2, point3, 1f / roadSegments * i) - normal * (roadWidth / 2);

            Vertex.Add(left);
            LeftWallVertex.Add(left);
            LeftWallVertex.Add(left + new Vector3(0, 5, 0));

            leftSideWalkVertex.Add(left);
            leftSideWalkVertex.Add(left + new Vector3(0, sideWalkHeight, 0));
            leftSideWalkVertex.Add(GetPoint(startingPosition, point2, point3, 1f / roadSegments * i) - normal * (roadWidth) + new Vector3(0, sideWalkHeight, 0));

            UV_MaterialDisplay.Add(new Vector2(1, 0 + i % 2));
            UV_MaterialDisplay.Add(new Vector2(0, 0 + i % 2));

            rightSideWalkUV.Add(new Vector2(1, 0 + i % 2));
            rightSideWalkUV.Add(new Vector2(.5f, .5f));
            rightSideWalkUV.Add(new Vector2(1, 0 + i % 2));

            leftSideWalkUV.Add(new Vector2(1, 0 + i % 2));
            leftSideWalkUV.Add(new Vector2(.5f, .5f));
            leftSideWalkUV.Add(new Vector2(1, 0 + i % 2));

            // With roadWidth 8, lane 1 sits 1 unit from the left edge along the left-to-right
            // line, lane 2 at 3, lane 3 at 5 and lane 4 at 7.
            Vector3 lane1Point = (lane1Centre * roadWidth) * Vector3.Normalize(right-left)  + left;

            Vector3 lane2Point = (lane2Centre * roadWidth) * Vector3.Normalize(right-left)  + left;

            Vector3 lane3Point = (lane3Centre * roadWidth) * Vector3.Normalize(right-left)  + left;

            Vector3 lane4Point = (lane4Centre * roadWidth) * Vector3.Normalize(right-left)  + left;

            pointsLane1.Add(lane1Point);
            pointsLane2.Add(lane2Point);
            pointsLane3.Add(lane3Point);
            pointsLane4.Add(lane4Point);

            //BuildingPositioningAttempt
            if (i % 3 == 0)
            {

                // Every third row places a building on each side at roadWidth from the curve, the
                // outer sidewalk edge.
                Vector3 position = GetPoint(startingPosition, point2, point3, 1f / roadSegments * i);
                Vector3 rightPosition = position + normal * (roadWidth);
                // Pointing back at the curve point makes the building face the road.
                Vector3 targetDir = position - rightPosition;
                Quaternion angledRotation = Quaternion.LookRotation(targetDir);

                rightBuildingPositions.Add(new BuildingTransform()
                {
                    position = rightPosition,
                    angle = angledRotation
                });

                Vector3 leftPosition = position - normal * (roadWidth);
                targetDir = position - leftPosition;
                angledRotation = Quaternion.LookRotation(targetDir);

                leftBuildingPositions.Add(new BuildingTransform()
                {
                    position = leftPosition,
                    angle = angledRotation
                });

            }
        }

        // Index of the row the new quads start from: 0 for the first segment, or the previous
        // segment's last row, two vertices before the end, for later segments.
        var rowStart = startingVertexCount == 0 ? startingVertexCount : startingVertexCount - 2;

        for (int i = 0; i < roadSegments; i++) 
        {
            // Quad between row k (rowStart + 2i right, + 1 left) and row k + 1 (+ 2 right, + 3
            // left), split into triangles (2,0,3) and (3,0,1).
            Triangles.Add(rowStart + (i * 2) + 2);
            Triangles.Add(rowStart + (i * 2) + 0);
            Triangles.Add(rowStart + (i * 2) + 3);
            Triangles.Add(rowStart + (i * 2) + 3);
            Triangles.Add(rowStart + (i * 2) + 0);
            Triangles.Add(rowStart + (i * 2) + 1);

            LeftWallTriangle.Add(rowStart + (i * 2) + 2);
            LeftWallTriangle.Add(rowStart + (i * 2) + 0);
            LeftWallTriangle.Add(rowStart + (i * 2) + 3);
            LeftWallTriangle.Add(rowStart + (i * 2) + 3);
            LeftWallTriangle.Add(rowStart + (i * 2) + 0);
            LeftWallTriangle.Add(rowStart + (i * 2) + 1);

            // Same quads with reversed winding, so the right wall faces the opposite way from the
            // left wall.
            RightWallTriangle.Add(rowStart + (i * 2) + 0);
            RightWallTriangle.Add(rowStart + (i * 2) + 2);
            RightWallTriangle.Add(rowStart + (i * 2) + 3);
            RightWallTriangle.Add(rowStart + (i * 2) + 0);
            RightWallTriangle.Add(rowStart + (i * 2) + 3);
            RightWallTriangle.Add(rowStart + (i * 2) + 1);
        }

        // Adds this call's vertex count: the first call has 21 rows, 19*2 + 3 + 1 = 42; later
        // calls have 20 rows, 19*2 + 3 - 1 = 40.
        startingVertexCount += (roadSegments - 1) * 2 + 3 + (startingVertexCount == 0 ? 1 : -1);

        //Sidewalk Triangles
        for (int i = 0; i < roadSegments; i++){
            // Within a row, offset 0 is the road edge, 1 the raised edge and 2 the raised outer
            // point, and the next row starts at offset 3. The first two triangles form the
            // vertical curb face from 0, 1, 3, 4; the next two form the top from 1, 2, 4, 5.
            rightSideWalkTriangles.Add(rightSidewalkBeginningCount + (i * 3) + 4);
            rightSideWalkTriangles.Add(rightSidewalkBeginningCount + (i * 3) + 0);
            rightSideWalkTriangles.Add(rightSidewalkBeginningCount + (i * 3) + 3);
            rightSideWalkTriangles.Add(rightSidewalkBeginningCount + (i * 3) + 1);
            rightSideWalkTriangles.Add(rightSidewalkBeginningCount + (i * 3) + 0);
            rightSideWalkTriangles.Add(rightSidewalkBeginningCount + (i * 3) + 4);
            
            rightSideWalkTriangles.Add(rightSidewalkBeginningCount + (i * 3) + 5);
            rightSideWalkTriangles.Add(rightSidewalkBeginningCount + (i * 3) + 1);
            rightSideWalkTriangles.Add(rightSidewalkBeginningCount + (i * 3) + 4);
            rightSideWalkTriangles.Add(rightSidewalkBeginningCount + (i * 3) + 2);
            rightSideWalkTriangles.Add(rightSidewalkBeginningCount + (i * 3) + 1);
            rightSideWalkTriangles.Add(rightSidewalkBeginningCount + (i * 3) + 5);

            // The left sidewalk reuses the right side's base index because both lists grow by
            // three per row in step; its triangles have the opposite winding to match its mirrored
            // side.
            leftSideWalkTriangles.Add(rightSidewalkBeginningCount + (i * 3) + 3);
            leftSideWalkTriangles.Add(rightSidewalkBeginningCount + (i * 3) + 0);
            leftSideWalkTriangles.Add(rightSidewalkBeginningCount + (i * 3) + 4);
            leftSideWalkTriangles.Add(rightSidewalkBeginningCount + (i * 3) + 4);
            leftSideWalkTriangles.Add(rightSidewalkBeginningCount + (i * 3) + 0);
            leftSideWalkTriangles.Add(rightSidewalkBeginningCount + (i * 3) + 1);
            
            leftSideWalkTriangles.Add(rightSidewalkBeginningCount + (i * 3) + 4);
            leftSideWalkTriangles.Add(rightSidewalkBeginningCount + (i * 3) + 1);
            leftSideWalkTriangles.Add(rightSidewalkBeginningCount + (i * 3) + 5);
            leftSideWalkTriangles.Add(rightSidewalkBeginningCount + (i * 3) + 5);
            leftSideWalkTriangles.Add(rightSidewalkBeginningCount + (i * 3) + 1);
            leftSideWalkTriangles.Add(rightSidewalkBeginningCount + (i * 3) + 2);
        }

        // The next segment starts at this curve's end with its final heading.
        lastPosition = point3;

        lastAngle = angle;

        foreach(var position in rightBuildingPositions)
        {
            Building building;
            // Shared.Instance.env picks which building array to draw from; any value other than
            // "02" or "03" uses buildings.
            if (Shared.Instance.env == "02"){
                building = randomBuilding2;
            }
            else if (Shared.Instance.env == "03"){
                building = randomBuilding3;
            }
            else{
                building = randomBuilding;
            }
            // Only the Y rotation comes from the facing computed above; X and Z keep the prefab's
            // own rotation.
            UnityEngine.Object instance = Instantiate(building.mesh, position.position,
                Quaternion.Euler(new Vector3(building.mesh.transform.eulerAngles.x, position.angle.eulerAngles.y , building.mesh.transform.eulerAngles.z)));
            instantiatedBuildings.Add(instance);

        }

        foreach (var position in leftBuildingPositions)
        {
            Building building;
            if (Shared.Instance.env == "02"){
                building = randomBuilding2;
            }
            else if (Shared.Instance.env == "03"){
                building = randomBuilding3;
            }
            else{
                building = randomBuilding;
            }
            UnityEngine.Object instance = Instantiate(building.mesh, position.position,
                Quaternion.Euler(new Vector3(building.mesh.transform.eulerAngles.x, position.angle.eulerAngles.y, building.mesh.transform.eulerAngles.z)));

	    instantiatedBuildings.Add(instance);

        }

        // Cleared so the next call spawns buildings only at its own positions.
        rightBuildingPositions.Clear();
        leftBuildingPositions.Clear();

        UpdateMesh();

        // Running sum of accepted forward z components, read by ReturnValidPoint.
        lastGoodOffsetZPosition += moveDirectionVector.z;
    }

    private int leftCount = 0;
    private int rightCount = 0;
    private int removals;

    public Building[] buildings;
    public Building[] buildings2;
    public Building[] buildings3;

    private float lastGoodOffsetZPosition;

    /// <summary>
    /// Returns the move direction in xyz and the random angle in w. When angled, the heading turns
    /// by a random angle in [-75, 75] degrees. Any direction whose z is negative is discarded and
    /// drawn again by recursion, so an accepted direction never points toward -Z. When not angled,
    /// the direction is the current heading and GenerateRoadSegment ignores w.
    /// </summary>
    private Vector4 ReturnValidPoint(bool angled, float startingAngle)
    {
        Vector4 returnVector4 = Vector4.zero;

        float randomAngle = UnityEngine.Random.Range(-75f, 75f);

        Vector3 moveDirectionVector = Quaternion.AngleAxis(angled ? startingAngle + randomAngle : startingAngle, Vector3.up) * Vector3.forward;

        if (lastGoodOffsetZPosition + moveDirectionVector.z < lastGoodOffsetZPosition)
        {
            returnVector4 = ReturnValidPoint(angled, startingAngle);
        }
        else
        {
            returnVector4 = moveDirectionVector;
            returnVector4.w = randomAngle;
        }

        return returnVector4;
    }

    #region HelperMethods
    /// <summary>
    /// Rebuilds all five meshes from their vertex, index and UV lists. Clear comes first, and
    /// vertices are set before triangles, so old indices never refer past the end of a shorter new
    /// vertex array.
    /// </summary>
    private void UpdateMesh()
    {
        mesh.Clear();

        mesh.vertices = Vertex.ToArray();
        mesh.triangles = Triangles.ToArray();
        mesh.uv = UV_MaterialDisplay.ToArray();

         mesh.RecalculateNormals();
         mesh.Optimize();


         leftWallMesh.Clear();
         leftWallMesh.vertices = LeftWallVertex.ToArray();
         leftWallMesh.triangles = LeftWallTriangle.ToArray();
         leftWallMesh.RecalculateNormals();
         leftWallMesh.Optimize();

         rightWallMesh.Clear();
         rightWallMesh.vertices = RightWallVertex.ToArray();
         rightWallMesh.triangles = RightWallTriangle.ToArray();
         rightWallMesh.RecalculateNormals();
         rightWallMesh.Optimize();

         //Reassign sharedmesh so the mesh collider can read the changes
         meshCollider.sharedMesh = null;
         meshCollider.sharedMesh = mesh;

        roadSideLeftCollision.sharedMesh = null;
        roadSideLeftCollision.sharedMesh = leftWallMesh;

        roadSideRightCollision.sharedMesh = null;
        roadSideRightCollision.sharedMesh = rightWallMesh;

        //Right SideWalk
        rightSideWalkMesh.Clear();

        rightSideWalkMesh.vertices = rightSideWalkVertex.ToArray();
        rightSideWalkMesh.triangles = rightSideWalkTriangles.ToArray();
        rightSideWalkMesh.uv = rightSideWalkUV.ToArray();

        rightSideWalkMesh.RecalculateNormals();
        rightSideWalkMesh.Optimize();

        // The sidewalks have no collider; their filters get the same null-then-assign reset as the
        // colliders.
        rightSideWalkMeshFilter.sharedMesh = null;
        rightSideWalkMeshFilter.sharedMesh = rightSideWalkMesh;

        //LeftSideWalk
        leftSideWalkMesh.Clear();

        leftSideWalkMesh.vertices = leftSideWalkVertex.ToArray();
        leftSideWalkMesh.triangles = leftSideWalkTriangles.ToArray();
        leftSideWalkMesh.uv = leftSideWalkUV.ToArray();

        leftSideWalkMesh.RecalculateNormals();
        leftSideWalkMesh.Optimize();

        leftSideWalkMeshFilter.sharedMesh = null;
        leftSideWalkMeshFilter.sharedMesh = leftSideWalkMesh;
    }

    /// <summary>
    /// Calculation of a point on a quadratic curve based on parameter t
    /// </summary>
    /// <param name="p0">starting point</param>
    /// <param name="p1">control point</param>
    /// <param name="p2">ending point</param>
    /// <param name="t">curve parameter</param>
    /// <returns>Point on the curve at parameter t</returns>
    public static Vector3 GetPoint(Vector3 p0, Vector3 p1, Vector3 p2, float t)
    {
        // The nested Lerp gives (1-t)²p0 + 2t(1-t)p1 + t²p2; at t = 0.5 that is 0.25 p0 + 0.5 p1 +
        // 0.25 p2.
        return Vector3.Lerp(Vector3.Lerp(p0, p1, t), Vector3.Lerp(p1, p2, t), t);
    }

    /// <summary>
    /// Calculation of intermidiate angle
    /// </summary>
    /// <returns>Angle of intermediate point</returns>
    public static float GetAngle(float startingAngle, float endAngle, float t)
    {
        // Plain linear blend in degrees, with t clamped to [0, 1] and no wrap-around at 360.
        return Mathf.Lerp(startingAngle, endAngle, t);
    }
    #endregion


    /// <summary>
    /// Index into Vertex of the first vertex within roadWidth of the follower, recomputed each
    /// frame by CheckRecycling.
    /// </summary>
    public int roadIndex;


    /// <summary>
    /// Only mesh is read here, as the prefab to instantiate and the source of its X and Z rotation.
    /// </summary>
    [System.Serializable]
    public class Building
    {
        public GameObject mesh;
        public Vector3 angle;
    }

}
