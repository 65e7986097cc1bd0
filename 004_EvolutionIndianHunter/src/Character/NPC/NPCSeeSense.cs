/*
 * Gives an NPC sight through a box-shaped view volume anchored on its head. On each throttled tick
 * Update builds near corners in head-local space from two head-mesh vertices or fixed fallback
 * points. It pushes far corners out along local +Y and spreads them by FovX/FovY, then tests foes
 * against six planes in world space. The first foe inside goes to HasSeen on the WaypointAbility.
 * A bought eyesight upgrade, read at Awake and after each purchase, shortens the distance by 10%
 * and forces a rebuild of the display mesh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Evolution.IndianHunter.Character.NPC;
using Evolution.IndianHunter.Character.Player;
using Evolution.IndianHunter.GUI.Controls;
using Evolution.IAP;
using UnityEngine;

namespace Evolution.IndianHunter.Character.NPC
{
[RequireComponent(typeof(NpcCharacter))]
public class NPCSeeSense : NPCSenseBase
    {
    #region public members

    /// <summary>
    /// The transform whose local space holds every frustum corner. While it is null the corners are
    /// never recalculated and keep their last values, which start at zero.
    /// </summary>
    public GameObject NPCHead = null;


    public float NPCViewDistance = 25;

    public float ActualViewDistance
        {
        get {
            // The base distance times the difficulty's sight factor. The upgrade scales it further
            // in _GetEffectiveNPCViewDistance.
            return NPCViewDistance * Difficulty.Chosen.SeeSense;
            }
        }

    /// <summary>
    /// These are not used as angles. _CalculateFOVedFarCoordinates divides each by 30 to get an
    /// offset length, so 145 gives about 4.83 units.
    /// </summary>
    public float FovX = 145;
    public float FovY = 145;

    /// <summary>
    /// Indices into the head MeshCollider's shared mesh vertices. The upper-left index fills
    /// _vertexUpperRight and the upper-right index fills _vertexUpperLeft.
    /// </summary>
    public int HeadUpperLeftVertexIndex = 7;
    public int HeadUpperRightVertexIndex = 3;

    public List<GameObject> Foes;
    public MeshFilter ViewFrustumMesh;

    public bool VisualizeSense = false;

    public override void DestroyVisuals()
        {
        if (ViewFrustumMesh != null) Destroy(ViewFrustumMesh.gameObject);
        }

    #endregion

    #region private/protected members

    /// <summary>
    /// Near-plane corners in head-local space. The lower pair is the upper pair shifted along local
    /// x.
    /// </summary>
    Vector3 _vertexLowerRight = Vector3.zero;
    Vector3 _vertexUpperRight = Vector3.zero;
    Vector3 _vertexUpperLeft = Vector3.zero;
    Vector3 _vertexLowerLeft = Vector3.zero;

    /// <summary>
    /// Far corners in head-local space after the FOV spread. The mesh build, the debug lines and
    /// the inside test all share them.
    /// </summary>
    Vector3 _vertexLowerRightFarPlane = Vector3.zero;
    Vector3 _vertexUpperRightFarPlane = Vector3.zero;
    Vector3 _vertexLowerLeftFarPlane = Vector3.zero;
    Vector3 _vertexUpperLeftFarPlane = Vector3.zero;

    /// <summary>
    /// The head's world-space up. It is the near plane's normal and, negated, the far plane's.
    /// </summary>
    Vector3 _nearPlaneNormal = Vector3.zero;

    GameObject _PlayerFoe;


    bool _HasReducedEyeSightAbility = false;
    /// <summary>
    /// The upgrade state the mesh was last built with. A mismatch with the current state forces a
    /// rebuild.
    /// </summary>
    bool _HasReducedEyeSightAbilityOldState = false;

    /// <summary>
    /// Has to be called in update only
    /// </summary>
    /// <returns></returns>
    private float _GetEffectiveNPCViewDistance()
        {
        float viewDistance = ActualViewDistance;

        if (_HasReducedEyeSightAbility)
            {
            // For example, 25 units at a sight factor of 1 become 22.5 with the upgrade.
            viewDistance *= 0.9f;
            }

        return viewDistance;
        }

    private Vector3 _GetHeadWorldSpaceVertex(Vector3 inputVertex)
        {
        // localToWorldMatrix applies the head's position, rotation and scale, so a scaled head
        // also scales the view distance in world units.
        return NPCHead.transform.localToWorldMatrix.MultiplyPoint3x4(inputVertex);
        }

    /// <summary>
    /// Call only in Update methods cause of debug line painting
    /// </summary>
    private void _DrawNPCDebugFrustum()
        {
        // Draw near plane corners
        Debug.DrawLine(_GetHeadWorldSpaceVertex(_vertexLowerRight), _GetHeadWorldSpaceVertex(_vertexUpperRight), Color.magenta);
        Debug.DrawLine(_GetHeadWorldSpaceVertex(_vertexUpperRight), _GetHeadWorldSpaceVertex(_vertexUpperLeft), Color.magenta);
        Debug.DrawLine(_GetHeadWorldSpaceVertex(_vertexUpperLeft), _GetHeadWorldSpaceVertex(_vertexLowerLeft), Color.magenta);
        Debug.DrawLine(_GetHeadWorldSpaceVertex(_vertexLowerLeft), _GetHeadWorldSpaceVertex(_vertexLowerRight), Color.magenta);

        // Draw far plane corners
        Debug.DrawLine(_GetHeadWorldSpaceVertex(_vertexLowerRightFarPlane), _GetHeadWorldSpaceVertex(_vertexUpperRightFarPlane), Color.green);
        Debug.DrawLine(_GetHeadWorldSpaceVertex(_vertexUpperRightFarPlane), _GetHeadWorldSpaceVertex(_vertexUpperLeftFarPlane), Color.green);
        Debug.DrawLine(_GetHeadWorldSpaceVertex(_vertexUpperLeftFarPlane), _GetHeadWorldSpaceVertex(_vertexLowerLeftFarPlane), Color.green);
        Debug.DrawLine(_GetHeadWorldSpaceVertex(_vertexLowerLeftFarPlane), _GetHeadWorldSpaceVertex(_vertexLowerRightFarPlane), Color.green);

        // Draw all four corner edges
        Debug.DrawLine(_GetHeadWorldSpaceVertex(_vertexLowerRightFarPlane), _GetHeadWorldSpaceVertex(_vertexLowerRight), Color.red);
        Debug.DrawLine(_GetHeadWorldSpaceVertex(_vertexUpperRightFarPlane), _GetHeadWorldSpaceVertex(_vertexUpperRight), Color.red);
        Debug.DrawLine(_GetHeadWorldSpaceVertex(_vertexUpperLeftFarPlane), _GetHeadWorldSpaceVertex(_vertexUpperLeft), Color.red);
        Debug.DrawLine(_GetHeadWorldSpaceVertex(_vertexLowerLeftFarPlane), _GetHeadWorldSpaceVertex(_vertexLowerLeft), Color.red);
        }

    /// <summary>
    /// Writes copyFrom back to back howOften times. copyTo must hold howOften × copyFrom.Length
    /// entries, for example 4 UVs × 12 = 48.
    /// </summary>
    private static void deepCopy<T>(T[] copyFrom, T[] copyTo, int howOften)
        {
        for (int i = 0; i < howOften; i++)
            {
            for (int j = 0; j < copyFrom.Count(); j++)
                {
                copyTo[i * copyFrom.Count() + j] = copyFrom[j];
                }
            }
        }

    private static void deepCopyInts(int[] copyFrom, int[] copyTo, int howOften, int offset)
        {
        for (int i = 0; i < howOften; i++)
            {
            for (int j = 0; j < copyFrom.Count(); j++)
                {
                // Each repetition shifts the indices by i × offset. With 0,1,2,2,3,0 and offset 4,
                // the second quad becomes 4,5,6,6,7,4, and 6 × 12 = 72 fills the index buffer.
                copyTo[i * copyFrom.Count() + j] = copyFrom[j] + i * offset;
                }
            }
        }

    /// <summary>
    /// Writes one quad's corners into the static vertex buffer, which all instances of this class
    /// share.
    /// </summary>
    private void _AssignFourVertices(int offset, Vector3 v0, Vector3 v1, Vector3 v2, Vector3 v3)
        {
        VertexAndIndexAllocator.Vertices[offset + 0] = v0;
        VertexAndIndexAllocator.Vertices[offset + 1] = v1;
        VertexAndIndexAllocator.Vertices[offset + 2] = v2;
        VertexAndIndexAllocator.Vertices[offset + 3] = v3;
        }

    private void _ConstructNPCViewFrustum()
        {
        // Rebuilds only for an empty mesh or a changed upgrade state. Otherwise the mesh keeps the
        // corners of its last build, even though the corners are recomputed every tick.
        if (ViewFrustumMesh != null && (ViewFrustumMesh.mesh.vertexCount == 0 || _HasReducedEyeSightAbility != _HasReducedEyeSightAbilityOldState))
            {
            var indices = VertexAndIndexAllocator.AllocIndizes();


            var indicesSuper = new[]
                            {
                                0,1,2,
                                2,3,0
                            };

            var uvs = VertexAndIndexAllocator.AllocTextureCoordinates();
            var uvsSuper = new[]
                            {
                                new Vector2(0,1),
                                new Vector2(0,0),
                                new Vector2(1,0),
                                new Vector2(1,1)
                            };

            // Twelve copies exactly fill the allocator's 72 indices and 48 UVs.
            deepCopyInts(indicesSuper, indices, 12, 4);
            deepCopy(uvsSuper, uvs, 12);

            // The quads at vertex offsets 0, 4, 8, 12 and 16 form the far, left, right, top and
            // bottom faces.
            _AssignFourVertices(0, _vertexUpperLeftFarPlane, _vertexLowerLeftFarPlane, _vertexLowerRightFarPlane, _vertexUpperRightFarPlane);
            _AssignFourVertices(4, _vertexUpperLeft, _vertexLowerLeft, _vertexLowerLeftFarPlane, _vertexUpperLeftFarPlane);
            _AssignFourVertices(8, _vertexUpperRight, _vertexLowerRight, _vertexLowerRightFarPlane, _vertexUpperRightFarPlane);
            _AssignFourVertices(12, _vertexUpperLeft, _vertexUpperLeftFarPlane, _vertexUpperRightFarPlane, _vertexUpperRight);
            _AssignFourVertices(16, _vertexLowerLeft, _vertexLowerLeftFarPlane, _vertexLowerRightFarPlane, _vertexLowerRight);

            // Arrays for triangles and vertices
            ViewFrustumMesh.mesh.Clear();
            // After Clear, vertices must be set before triangles, because triangles may only
            // reference vertices the mesh already holds.
            ViewFrustumMesh.mesh.vertices = VertexAndIndexAllocator.Vertices;
            ViewFrustumMesh.mesh.uv = VertexAndIndexAllocator.TextureCoordinates;
            ViewFrustumMesh.mesh.normals = VertexAndIndexAllocator.Normals;
            ViewFrustumMesh.mesh.triangles = VertexAndIndexAllocator.Indices;

            // Recording the state stops the rebuild from repeating on later ticks.
            _HasReducedEyeSightAbilityOldState = _HasReducedEyeSightAbility;
            }
        }

    private Vector3 _CalculateFOVedFarCoordinates(Vector3 upperLeftFarPlane, Vector3 upperRightFarPlane, Vector3 lowerLeftFarPlane, Vector3 lowerRightFarPlane, bool isLeft, bool isUpper)
        {
        // Unit edge directions: the horizontal ones point from right to left, the vertical ones
        // from lower to upper.
        Vector3 horizontalUpper = upperLeftFarPlane - upperRightFarPlane;
        Vector3 horizontalLower = lowerLeftFarPlane - lowerRightFarPlane;
        Vector3 verticalLeft = upperLeftFarPlane - lowerLeftFarPlane;
        Vector3 verticalRight = upperRightFarPlane - lowerRightFarPlane;

        horizontalUpper.Normalize();
        horizontalLower.Normalize();
        verticalLeft.Normalize();
        verticalRight.Normalize();

        float fOVedHorizontalMagnitude = FovX / 30;
        float fOVedVerticalMagnitude = FovY / 30;

        Vector3 resultFOVedFarVertex = Vector3.zero;

        if (isUpper)
            {
            if (isLeft)
                {
                // Each corner is measured from the opposite corner of its row, so the far width
                // becomes 2h − w. With the fallback head points w is 0.2, and h = 145 / 30 ≈ 4.83
                // gives about 9.47. Vertically each corner moves outward from itself, so the
                // height grows by about 9.67.
                resultFOVedFarVertex = upperRightFarPlane + horizontalUpper * fOVedHorizontalMagnitude + verticalRight * fOVedVerticalMagnitude;
                }
            else
                {
                resultFOVedFarVertex = upperLeftFarPlane - horizontalUpper * fOVedHorizontalMagnitude + verticalLeft * fOVedVerticalMagnitude;
                }
            }
        else
            {
            if (isLeft)
                {
                resultFOVedFarVertex = lowerRightFarPlane + horizontalLower * fOVedHorizontalMagnitude - verticalRight * fOVedVerticalMagnitude;
                }
            else
                {
                resultFOVedFarVertex = lowerLeftFarPlane - horizontalLower * fOVedHorizontalMagnitude - verticalLeft * fOVedVerticalMagnitude;
                }
            }

        return resultFOVedFarVertex;
        }

    private void _CalculateViewFrustumFromNPCHeadPosition()
        {
        if (NPCHead != null)
            {
            MeshCollider mesh = NPCHead.GetComponent<MeshCollider>();
            if (mesh != null)
                {

                // With a MeshCollider the lower corners sit 0.5 units along local x from the upper
                // ones.
                _nearPlaneNormal = mesh.transform.up;
                _vertexUpperRight = mesh.sharedMesh.vertices[HeadUpperLeftVertexIndex];
                _vertexUpperLeft = mesh.sharedMesh.vertices[HeadUpperRightVertexIndex];
                _vertexLowerLeft = _vertexUpperLeft;
                _vertexLowerLeft.x += 0.5f;
                _vertexLowerRight = _vertexUpperRight;
                _vertexLowerRight.x += 0.5f;
                }
            else
                {
                // Without a MeshCollider, fixed points 0.2 apart on local z are used, and the
                // lower corners sit 0.1 along local x.
                _vertexUpperRight = new Vector3(0, 0, -0.1f);
                _vertexUpperLeft = new Vector3(-0, 0, 0.1f);
                _nearPlaneNormal = NPCHead.transform.up;
                _vertexLowerLeft = _vertexUpperLeft;
                _vertexLowerLeft.x += 0.1f;
                _vertexLowerRight = _vertexUpperRight;
                _vertexLowerRight.x += 0.1f;
                }


            // Far corners lie along local +Y, the same axis as the head's up, which is used for
            // the near-plane normal.
            Vector3 direction = new Vector3(0, 1, 0);
            Vector3 _FarPlaneLowerRight = _vertexLowerRight + direction * _GetEffectiveNPCViewDistance();
            Vector3 _FarPlaneUpperRight = _vertexUpperRight + direction * _GetEffectiveNPCViewDistance();
            Vector3 _FarPlaneUpperLeft = _vertexUpperLeft + direction * _GetEffectiveNPCViewDistance();
            Vector3 _FarPlaneLowerLeft = _vertexLowerLeft + direction * _GetEffectiveNPCViewDistance();
            // All four calls read the same unspread rectangle, so their order does not matter.
            _vertexUpperLeftFarPlane = _CalculateFOVedFarCoordinates(_FarPlaneUpperLeft, _FarPlaneUpperRight, _FarPlaneLowerLeft, _FarPlaneLowerRight, true, true);
            _vertexUpperRightFarPlane = _CalculateFOVedFarCoordinates(_FarPlaneUpperLeft, _FarPlaneUpperRight, _FarPlaneLowerLeft, _FarPlaneLowerRight, false, true);
            _vertexLowerLeftFarPlane = _CalculateFOVedFarCoordinates(_FarPlaneUpperLeft, _FarPlaneUpperRight, _FarPlaneLowerLeft, _FarPlaneLowerRight, true, false);
            _vertexLowerRightFarPlane = _CalculateFOVedFarCoordinates(_FarPlaneUpperLeft, _FarPlaneUpperRight, _FarPlaneLowerLeft, _FarPlaneLowerRight, false, false);
            }
        }

    private float _GetDistanceToPlane(Vector3 pointWithinPlane, Vector3 planeNormal, Vector3 positionPoint)
        {
        // notice, that the normal has to pointing away from the inside of the plane, see sign

        return Vector3.Dot(planeNormal, positionPoint - pointWithinPlane);
        }

    private bool _IsPositionInsideViewFrustum(Vector3 positionPoint)
        {
        bool resultState = false;
        // The point must lie ahead of the head along its up direction. The far plane uses the
        // negated normal through a far corner, so the point must also fall short of that plane.
        float distanceToNearPlane = _GetDistanceToPlane(_GetHeadWorldSpaceVertex(_vertexUpperLeft), _nearPlaneNormal, positionPoint);
        float distanceToFarPlane = _GetDistanceToPlane(_GetHeadWorldSpaceVertex(_vertexUpperLeftFarPlane), -_nearPlaneNormal, positionPoint);

        // The side, top and bottom normals come from cross products of corner differences, so
        // their inward direction depends on the corners keeping this arrangement.
        Vector3 _FrustumLeftPlaneNormal = Vector3.Cross(_GetHeadWorldSpaceVertex(_vertexLowerLeft) - _GetHeadWorldSpaceVertex(_vertexUpperLeft), _GetHeadWorldSpaceVertex(_vertexUpperLeft) - _GetHeadWorldSpaceVertex(_vertexUpperLeftFarPlane));
        _FrustumLeftPlaneNormal.Normalize();
        float distanceToFrustumLeftPlane = _GetDistanceToPlane(_GetHeadWorldSpaceVertex(_vertexUpperLeft), _FrustumLeftPlaneNormal, positionPoint);

        Vector3 _FrustumRightPlaneNormal = Vector3.Cross(_GetHeadWorldSpaceVertex(_vertexUpperRight) - _GetHeadWorldSpaceVertex(_vertexUpperRightFarPlane), _GetHeadWorldSpaceVertex(_vertexLowerRight) - _GetHeadWorldSpaceVertex(_vertexUpperRight));
        _FrustumRightPlaneNormal.Normalize();
        float distanceToFrustumRightPlane = _GetDistanceToPlane(_GetHeadWorldSpaceVertex(_vertexUpperRight), _FrustumRightPlaneNormal, positionPoint);

        Vector3 _FrustumTopPlaneNormal = -Vector3.Cross(_GetHeadWorldSpaceVertex(_vertexUpperLeftFarPlane) - _GetHeadWorldSpaceVertex(_vertexUpperLeft), _GetHeadWorldSpaceVertex(_vertexUpperRight) - _GetHeadWorldSpaceVertex(_vertexUpperLeft));
        _FrustumTopPlaneNormal.Normalize();
        float distanceToTopPlane = _GetDistanceToPlane(_GetHeadWorldSpaceVertex(_vertexUpperLeft), _FrustumTopPlaneNormal, positionPoint);

        Vector3 _FrustumBottomPlaneNormal = Vector3.Cross(_GetHeadWorldSpaceVertex(_vertexLowerLeftFarPlane) - _GetHeadWorldSpaceVertex(_vertexLowerLeft), _GetHeadWorldSpaceVertex(_vertexLowerRight) - _GetHeadWorldSpaceVertex(_vertexLowerLeft));
        _FrustumBottomPlaneNormal.Normalize();
        float distanceToBottomPlane = _GetDistanceToPlane(_GetHeadWorldSpaceVertex(_vertexLowerLeft), _FrustumBottomPlaneNormal, positionPoint);

        // All six distances must be strictly positive, so a point exactly on any plane counts as
        // outside.
        if (distanceToFrustumLeftPlane > 0 && distanceToFrustumRightPlane > 0 && distanceToNearPlane > 0 && distanceToFarPlane > 0 && distanceToBottomPlane > 0 && distanceToTopPlane > 0)
            {
            resultState = true;
            }

        return resultState;

        }

    private GameObject _GetFirstFoeInsideViewFrustum()
        {
        GameObject theFirstFoe = null;

        // List order decides which foe is reported. Only each foe's pivot position is tested, and
        // null entries are skipped.
        for (int i = 0; i < Foes.Count; i++)
            {
            GameObject foe = Foes[i];

            if (foe != null)
                {
                Vector3 position = foe.transform.position;

                if (_IsPositionInsideViewFrustum(position))
                    {
                    theFirstFoe = foe;
                    break;
                    }
                }
            }

        return theFirstFoe;
        }

    private void _See()
        {
        GameObject spotted = _GetFirstFoeInsideViewFrustum();
        if (spotted != null)
            {
            ISeeSenseCallback seeSenseCallback = GetComponent<WaypointAbility>() as ISeeSenseCallback;
            // Reports to the WaypointAbility on the same object through ISeeSenseCallback.
            seeSenseCallback.HasSeen(spotted);
            }
        }
    /// <summary>
    /// Has to be called in Update only!
    /// </summary>
    private void _UpdateSenseVisual()
        {
        if (ViewFrustumMesh != null)
            {
            if (VisualizeSense)
                {
                // The mesh is shown only when visualisation is on, the player foe from Awake is
                // within DisplayDistance and the VisButton is visible.
                if (Vector3.Distance(transform.position, _PlayerFoe.transform.position) < NPCSenseBase.DisplayDistance && VisButton.Visible)
                    {
                    if (!ViewFrustumMesh.gameObject.active)
                        ViewFrustumMesh.gameObject.SetActiveRecursively(true);
                    }
                else
                    {
                    if (ViewFrustumMesh.gameObject.active)
                        ViewFrustumMesh.gameObject.SetActiveRecursively(false);
                    }
                }
            else
                {
                if (ViewFrustumMesh.gameObject.active)
                    ViewFrustumMesh.gameObject.SetActiveRecursively(false);
                }
            }

        }


    private bool _IsReducedEyeSightAbilityAvailable()
        {
        bool isAvailable = false;

        isAvailable = StateManager.IsUpgradeAvailable(Types.IAPIdentifier.UpgradeIndianEyeSightAbility);

        return isAvailable;
        }

    void HandleIAPManagerInstanceProductSuccessfullyPurchased(Types.IAPIdentifier productIdentifier, Int32 quantity)
        {
        // Ignores which product was bought and re-reads the upgrade. A change triggers a mesh
        // rebuild at the next tick through the old-state comparison.
        _HasReducedEyeSightAbility = _IsReducedEyeSightAbilityAvailable();
        }


    #endregion

    void Update()
        {


        if (ItsTimeToUseSense())
            {
            // Order matters: the corners must be current before the mesh is built and before _See
            // tests against them.
            _CalculateViewFrustumFromNPCHeadPosition();
            _ConstructNPCViewFrustum();
            _See();
            _UpdateSenseVisual();
            }
        }

    protected override void Awake()
        {
        base.Awake();

        // Read before the first Update, so the first mesh build already uses the right distance.
        _HasReducedEyeSightAbility = _IsReducedEyeSightAbilityAvailable();
        // Subscribes to the IAPManager singleton's purchase event so a purchase takes effect while
        // the scene runs.
        IAPManager.Instance.ProductSuccessfullyPurchased += HandleIAPManagerInstanceProductSuccessfullyPurchased;



        foreach (GameObject foe in Foes)
            {
            // The last PlayerCharacter foe in the list wins. It is used only for the visual's
            // distance check.
            if (foe.GetComponent<PlayerCharacter>() != null)
                {
                _PlayerFoe = foe;
                }
            }
        }


    }
}
