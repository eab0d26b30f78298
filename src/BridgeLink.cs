/*
 * Models one bridge beam between two joints. AwakeEx first fetches the color, vehicle and scoring
 * services. Init then binds the joints, fixes the rest length and mass, and registers the link
 * with bridgeController. During simulation, GetForce turns the gap between rest and current length
 * into an axial force through bridgeController.ComputeLinkForce. PhysicsUpdate smooths force over
 * break force into a break factor, and FixedUpdate breaks the link once that factor exceeds 1;
 * otherwise FixedUpdate keeps the mesh aligned to the joints. Track links also push wheels out of
 * the beam and pass the reaction to both joints. Length vector and force are cached per
 * Time.fixedTime and shared by these paths.
 */
using UnityEngine;
using System.Collections;
using ProtoBuf.UnityDataTypes;
using TordeRel;
using TordeRel.Math;

////////////////////////////////////////////////////////////////////////
// 各Linkは、ノードを2つ持つ。(BridgeJoint)
// Joint, Link双方がRigidbodyを持ち、それぞれの座標計算は以下のようになる。
// Joint   _rigidbody.position           (ビルド時の座標は_planePos)
// Link    _transformのpositionは2つのJointの中間座標、rotationはJoint方向
////////////////////////////////////////////////////////////////////////

public class BridgeLink : BridgeConstructionElement {
	
	//====================================================================
	// Static variables
	private static int _GlobalLinkInstantiateCount = 0;
	
	
	
	
	//====================================================================
	// Member variables
	private bool _isBroken = false;
	
//params (stored in savedata)
	private bool _IsInit = false;
	/// <summary>
	/// Set only in Init; selects mass, force curve, break force and cost per meter from
	/// bridgeController.
	/// </summary>
	protected BridgeLinkType _linkType;
	/// <summary>
	/// Init fills these as { jointFrom, jointTo }, and AttachLink receives the matching index.
	/// DetachJoints nulls both, after which FixedUpdate skips the break check and the geometry
	/// update.
	/// </summary>
	protected BridgeJoint[] _joints = new BridgeJoint[2];        // located as { Farther from center, Closer to center }
	/// <summary>
	/// Rest length, measured by UpdateLength from joint positions during Init. It feeds Mass,
	/// ComputeLinkForce, GetCosts and ComputeParabolaStrength, and GetLength returns it once the
	/// link is broken.
	/// </summary>
	protected float _length = 0.0f;
	/// <summary>
	/// Overwritten in Init with the per-type mass times _length; for example, 2 per unit over a
	/// length of 3 gives 6.
	/// </summary>
	public float Mass =1.0f;
	
//cache
	internal int _MyInstanceID = 0;
	/// <summary>
	/// Joint 1 position minus joint 0 position; GetLengthVector refreshes it at most once per fixed
	/// time step.
	/// </summary>
	public Vector2 _currentLengthVector = new Vector2();
	// joint breaking
	private float _lastBreakFactor = 0;
	
//UI related properties
	//params (no save needed)
	// geometry related properties
	public float geometryScaleX { get; private set; }
	/// <summary>
	/// Last U tiling given to _ScaleRenderObjUCoord; it is stored even when batching skips the
	/// material change.
	/// </summary>
	public float textureScaleU { get; private set; }
	
//references
	private BridgeLinkColor bridgeLinkColor;
	/// <summary>
	/// Both references are filled by GetService in AwakeEx before any other member uses them.
	/// </summary>
	private Vehicles vehicles;
	private Scoring scoring;

//cache
	// geometry related properties
	public int MaterialTileCount = 1;
	/// <summary>
	/// World length covered by one texture repeat; together with MaterialTileCount it sets the U
	/// scale in _UpdateGeometryTransform.
	/// </summary>
	public float MaterialTileWorldLength = 1.0f;
	
	// geometry management
	private Vector2 _lastGeometryUpdatePosFrom;
	/// <summary>
	/// Endpoints from the last applied geometry update, compared against a 0.01 threshold so that
	/// unchanged links skip the transform rewrite.
	/// </summary>
	private Vector2 _lastGeometryUpdatePosTo;
	
	// force calculation
	private Vector2 _lastForce;
	/// <summary>
	/// Fixed time of the last _ComputeForce, so that both joints asking in one step share a single
	/// result.
	/// </summary>
	private float _lastForceUpdateTime;
	/// <summary>
	/// Compared with != rather than &lt;, so any change of fixed time triggers a recompute.
	/// </summary>
	private float _lastLengthVectorUpdateTime;
	/// <summary>
	/// Set by Break; PhysicsUpdate returns the broken link to the pool 2.5 seconds after this when
	/// link collision is disabled.
	/// </summary>
	private float _brokenAtTime;
    /// <summary>
    /// Assigned in Init: building-UI links are invalid when scoring rejects the current build or
    /// the caller forces it, and built links are always false there.
    /// </summary>
    public bool isInvalid;
	/// <summary>
	/// Cached in Init from _GetIsBatchable; stays false before Init.
	/// </summary>
	private bool _isBatchable;
	/// <summary>
	/// True only when Init received BuildTrackMode.Track. It enables wheel forces in PhysicsUpdate,
	/// the Link_Track layer when collision is off, and the saved track flag.
	/// </summary>
	public bool IsTrack { get; private set; }
//properties
	public bool IsInit { get { return _IsInit; }}
	public BridgeLinkType LinkType { get { return _linkType; }}
	
	/// <summary>
	/// Waits for the base initialization and all three services before counting, so each awakened
	/// link receives the next counter value, with the first one getting 1.
	/// </summary>
	protected override System.Collections.IEnumerable AwakeEx () 
	{
		yield return InitializationBehaviour.WaitAll (
			base.AwakeEx(),
			GetService (out bridgeLinkColor),
			GetService (out vehicles),
			GetService (out scoring));

		_GlobalLinkInstantiateCount++;
		_MyInstanceID = _GlobalLinkInstantiateCount;

		// Default until _UpdateGeometryTransform copies the real transform scale.
		geometryScaleX = 1.0f;
	}
	

	public override float GetMass(){
		return this.Mass;
	}
	/// <summary>
	/// Average of both joint velocities; it needs both joints attached, so it cannot be used after
	/// DetachJoints.
	/// </summary>
	public Vector2 GetVelocity(){
		return ((_joints[0].GetVelocity())+_joints[1].GetVelocity())*0.5f;
	}
	
	public override bool isBatchable {
		get {
			return _isBatchable;
		}
	}
	
	/// <summary>
	/// Batching is the default without a controller; otherwise the controller's batchableLinks flag
	/// decides.
	/// </summary>
	private bool _GetIsBatchable() {
		if(!bridgeController) {
			return true;
		}
		if(bridgeController.batchableLinks){
			return true;
		}
		return false;
	}
	
    // internal
    // sets this bridge link as built (no longer in building uI)
	public void Init(BridgeLinkType type, BridgeJoint jointFrom, BridgeJoint jointTo, BuildTrackMode trackMode, bool isBuildingUI, bool setInvalid = false) {

		
		// Init needs bridgeController set, since it is used below without a null check.
		IsBuildingUIElement = isBuildingUI;

		_linkType = type;
		_isBatchable = _GetIsBatchable();

        // A null joint is only logged and does not stop Init.
        if (jointFrom == null || jointTo == null) Debug.LogError("Null pointer joints");

		_joints[0] = jointFrom;
		_joints[1] = jointTo;

		// _length must be measured before Mass, which scales with it.
		UpdateLength();
		this.Mass = bridgeController.GetMass(type) * _length;

		// attach joints
		jointFrom.AttachLink( this , 0 );
		jointTo.AttachLink(  this , 1);

		bridgeController.RegisterLink(this);

		this.IsTrack = (trackMode == BuildTrackMode.Track);
		
		// Set before the geometry work below so that FixedUpdate treats the link as live from the
		// next step.
		_IsInit = true;

		// Update vectors etc.
		_ComputeLengthVector();
		_UpdateGeometryTransform();

		// Only batchable links reset vertex colors here; non-batchable ones are tinted through
		// their own materials, which _ScaleRenderObjUCoord edits.
		if(isBatchable) {
			bridgeLinkColor.ResetVertexColor();
		}
		
		bridgeLinkColor.InitializeValues ();
		
		if(isBuildingUI) {
			bool isBuildable = scoring.CanBuildCurrentBuildingUI();
			this.isInvalid = !isBuildable || setInvalid;
		}
		else {
			this.isInvalid = false;
		}

        bridgeLinkColor.UpdateShaderParameters();

        // Links start without physical collision; Break turns it on for the falling piece.
        EnableCollision(false);
	}
	
	/// <summary>
	/// Recomputes the rest length from current joint positions, which changes both the force
	/// balance and the cost of the link.
	/// </summary>
	public void UpdateLength(){
		BridgeJoint j1 = _joints[0] ;
		BridgeJoint j2 = _joints[1] ;
		// ignore when any of the joints is null, because it is probably in the process of being destroyed
		if (j1 != null && j2 != null)
		{
			this._length = (j1.GetCurrentPos() - j2.GetCurrentPos()).magnitude;
		}
	}

    public void OnSimulationEnabled()
    {
        bridgeLinkColor.ResetVertexColor();
    }

    public void OnSimulationDisabled()
    {
        bridgeLinkColor.ResetVertexColor();
    }

    /// <summary>
    /// Layer choice: with on true and a precision other than disabled, precise gives Link and any
    /// other precision gives Link_fast. Otherwise track links use Link_Track and all others use
    /// No_collision.
    /// </summary>
    public void EnableCollision(bool on)
    {
	    if(bridgeController == null) {
	        return;
	    }

	    if (on && bridgeController.linkCollisionPrecision != BridgeController.CollisionPrecision.disabled)
	    {
            if (bridgeController.linkCollisionPrecision == BridgeController.CollisionPrecision.precise)
	        {
	            gameObject.layer = LayerMask.NameToLayer("Link");
	        }
	        else
	        {
	            gameObject.layer = LayerMask.NameToLayer("Link_fast");
	        }
	    }
	    else if (IsTrack)
	    {
	        gameObject.layer = LayerMask.NameToLayer("Link_Track");
	    }
	    else
	    {
	        gameObject.layer = LayerMask.NameToLayer("No_collision");
	    }
    }

	/// <summary>
	/// Checks only for a controller; IsValid additionally requires that Init has run.
	/// </summary>
	public bool isValid 
	{
		get
		{
			return bridgeController != null;
		}
	}
	
	/// <summary>
	/// Swapping the material would otherwise bring in the highlighted material's own tiling, so the
	/// current UV scale is carried over.
	/// </summary>
	protected void _SetHighlightedMaterialForConcretePart(GameObject go)
	{
		Vector2 uvScale = go.renderer.material.mainTextureScale;
		go.renderer.material = Material_Highlighted;
		go.renderer.material.mainTextureScale = uvScale;
	}

	/// <summary>
	/// Stores the joints' original build positions, not their simulated ones, so a bridge saved
	/// mid-simulation keeps its built shape.
	/// </summary>
	public BridgeLinkSaveData GetSaveData () 
	{
		return new BridgeLinkSaveData()
		{
			linkType = this._linkType,
			posFrom = (float2) GetJoint(0).GetOriginalPos(),
			posTo = (float2) GetJoint(1).GetOriginalPos(),
			isTrack = this.IsTrack ? BuildTrackMode.Track : BuildTrackMode.None
		};
	}
	
	/// <summary>
	/// _DoesOverlap only tests the first segment's endpoints against the second segment, so both
	/// orders are checked.
	/// </summary>
	public bool DoesOverlap(Vector2 posFrom, Vector2 posTo) {
		
		Vector2 linkPosFrom = GetJoint(0).GetOriginalPos ();
		Vector2 linkPosTo = GetJoint(1).GetOriginalPos ();
		
		if(_DoesOverlap(linkPosFrom, linkPosTo, posFrom, posTo)) {
			return true;
		}
		if(_DoesOverlap(posFrom, posTo, linkPosFrom, linkPosTo)) {
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Without a controller nothing counts as overlapping. If the new segment touches both ends of
	/// the existing one in either direction, for example (0,0)-(2,0) against (2,0)-(0,0), they
	/// overlap.
	/// </summary>
	private bool _DoesOverlap(Vector2 linkPosFrom, Vector2 linkPosTo, Vector2 posFrom, Vector2 posTo) {
		
		if(bridgeController == null) {
			return false;
		}
		
		// 1. If the new link startPos is the same as an existing link's endpos can't build the link.
		// 2. If the new link endPos is the same as an existing links startPos you can't build the link.
		
		bool maySharePosFrom = posFrom == linkPosFrom || posTo == linkPosFrom;
		bool maySharePosTo = posFrom == linkPosTo || posTo == linkPosTo;
	    if (maySharePosFrom && maySharePosTo)       // overlapping links
	        return true;

	    // If angle is too small and one endpoint lies on the other link, two links are considered to be overlapping
		Vector2 originalDirection = linkPosTo - linkPosFrom;
		Vector2 newDirection = posTo - posFrom;
		
		float angle = Vector2.Angle (originalDirection, newDirection);
		// Folds opposite directions onto parallel ones; for example, 170 degrees becomes 10.
		angle = Mathf.Min (angle, 180.0f - angle);		// account for parallel angle of 180 degrees
		
		// Only nearly parallel pairs are tested further, and only for an endpoint that is not
		// shared, so links meeting at a joint are not rejected.
		if(angle < bridgeController.MinOverlappingLinkAngle) {
			if(!maySharePosFrom && _IsPositionNearLink(linkPosFrom, posFrom, posTo)) {
				return true;
			}
			if(!maySharePosTo && _IsPositionNearLink(linkPosTo, posFrom, posTo)) {
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Builds a frame whose x axis is the whole segment and whose y axis is its perpendicular of
	/// equal length, so local x from 0 to 1 spans the segment and |y| times the length is the
	/// perpendicular distance. For example, with a segment from (0,0) to (4,0), the point (2,0.1)
	/// maps to x 0.5 and y -0.025, which gives a distance of 0.1.
	/// </summary>
	private bool _IsPositionNearLink(Vector2 pos, Vector2 posFrom, Vector2 posTo) {
		Matrix4x4 localToWorld = new Matrix4x4 ();
		localToWorld = Matrix4x4.identity;
		
		Vector2 direction = posTo - posFrom;
		localToWorld.SetColumn(0, direction);
		
		Vector2 rotate = new Vector2(direction.y, -direction.x);
		localToWorld.SetColumn(1, rotate);
		localToWorld.SetColumn(3, posFrom);
		localToWorld[3, 3] = 1.0f;
		
		Matrix4x4 worldToLocal = localToWorld.inverse;
		Vector2 localPos = worldToLocal.MultiplyPoint3x4(pos);
		
		if(localPos.x < 0.0f || localPos.x > 1.0f) {
			return false;
		}
		
		float distance = Mathf.Abs(localPos.y) * direction.magnitude;
		
		return distance < bridgeController.MinOverlappingLinkJointDistance;
	}
	
	void Start()
	{
		_InitConstructionElement ();
	}
	/// <summary>
	/// Broken links get their velocity capped. Attached links either break or realign their mesh,
	/// and shader parameters refresh every step in both cases.
	/// </summary>
	void FixedUpdate()
	{
		if(bridgeController == null) {
			return;
		}
		
		if(IsBroken())
		{
			bridgeController.LimitVelocity(_rigidbody);
		}
		if (this.IsInit &&
			(this._joints[0] != null) &&
			(this._joints[1] != null)
		    )
		{
			// Reads the smoothed factor that PhysicsUpdate last stored, not a fresh one.
			if (this.GetBreakFactor() > 1.0f)
			{
				this.Break();
			}
			else
			{
				this._UpdateGeometryTransform();
			}
		}
	
		bridgeLinkColor.UpdateShaderParameters ();
	}
	
	/// <summary>
	/// World-space frame with a unit x axis along the link from joint 0. The y axis is cross(x, z),
	/// so for x = (1,0,0) it is (0,-1,0). Callers halve the mapped points before comparing them
	/// with GetLength().
	/// </summary>
	private Matrix4x4 _GetLocalWorldUnitMatrix (){
		Matrix4x4 localToWorld = new Matrix4x4 ();
		localToWorld = Matrix4x4.identity;
		
		// length coordinate axis (in world coords)
		Vector3 lengthCoordUnit = BridgeController.CoordWorld (GetLengthVector ());
		lengthCoordUnit.Normalize ();
		localToWorld.SetColumn (0, lengthCoordUnit);
		
		// height coordinate axis (in world coords)
		localToWorld.SetColumn (1, Vector3.Cross(lengthCoordUnit, new Vector3(0.0f, 0.0f, 1.0f)));
		
		// 3rd coordinate axis (in world coords)
		localToWorld.SetColumn (2, new Vector3(0.0f, 0.0f, 1.0f));
		
		// translation
		localToWorld.SetColumn (3, BridgeController.CoordWorld (GetJoint (0).GetCurrentPos ()));
		localToWorld [3, 3] = 1.0f;
		
		return localToWorld;
	}
	
	/// <summary>
	/// Plane-space frame with unit axes. It has the same perpendicular convention as
	/// _GetLocalWorldUnitMatrix, so local coordinates are plain distances from joint 0.
	/// </summary>
	private Matrix4x4 _GetLocalUnitMatrix ( ){
		Matrix4x4 localToWorld = new Matrix4x4 ();
		localToWorld = Matrix4x4.identity;
		
		// length coordinate axis (in world coords)
		Vector2 lengthCoordUnit = GetLengthVector ();
		lengthCoordUnit.Normalize ();
		
		localToWorld.SetColumn (0, lengthCoordUnit);
		localToWorld.SetColumn (1, new Vector2(lengthCoordUnit.y, -lengthCoordUnit.x)); // perp (x)
		localToWorld.SetColumn (3, GetJoint(0).GetCurrentPos ()); // translation
		localToWorld [3, 3] = 1.0f;
		
		return localToWorld;
	}

    /// <summary>
    /// Returns x as the distance along the link from joint 0 and y as the signed perpendicular
    /// distance.
    /// </summary>
    private Vector2 TransformToLocalCoords(Vector2 v) 
    {
        Matrix4x4 worldToLocal = _GetLocalUnitMatrix().inverse;
        return worldToLocal.MultiplyPoint3x4(v);
    }

    /// <summary>
    /// Refreshes the break factor first so FixedUpdate sees this step's value. Broken links then
    /// get a force of GravityForAcceleration times Mass, and unbroken track links push wheels.
    /// </summary>
    public void PhysicsUpdate()
    {
        if (bridgeController == null)
        {
            return;
        }

        _UpdateLastBreakFactor();

        // drag away brokenlines
        if (IsBroken())
        {
            // compensating gravity
            Vector2 gFA = bridgeController.GetGravityForAcceleration();
            Vector2 gForce = gFA * Mass;

            _rigidbody.AddForce(BridgeController.CoordWorld(gForce));

            // destroy brokenlines after certain amount of time
            if (Time.fixedTime - this._brokenAtTime > 2.5f && bridgeController.linkCollisionPrecision == BridgeController.CollisionPrecision.disabled)
            {
                // Returns at once so the pooled object does no further work this step.
                ObjectPoolController.Destroy(gameObject);
                return;
            }
        }
        if(this.IsTrack && !this.IsBroken()) {

            // prepare data that may be used by a sliding thingy
            Matrix4x4 localToWorld = _GetLocalWorldUnitMatrix();
            Matrix4x4 worldToLocal = localToWorld.inverse;
            float linkLength = GetLength();
            Vector2 linkNormal = BridgeController.CoordPlane(localToWorld.GetColumn(1)).normalized;
            Vector2 linkVelocity = this.GetVelocity();

            ComputeWheelForces(ref localToWorld, ref worldToLocal, linkLength, ref linkNormal, ref linkVelocity);

        }        
    }

    /// <summary>
    /// Scans every object tagged VehicleWheel that has a VehicleWheel component and a rigidbody.
    /// Only wheels whose halved local x lies within 0 to linkLength are handled. The wheel's
    /// penetration curve sets a push, which is applied to the wheel with damping, and the opposite
    /// reaction is split between the two joints.
    /// </summary>
    void ComputeWheelForces(ref Matrix4x4 localToWorld, ref Matrix4x4 worldToLocal, float linkLength, ref Vector2 linkNormal, ref Vector2 linkVelocity)
    {
        GameObject[] wheels = GameObject.FindGameObjectsWithTag("VehicleWheel");

        foreach(GameObject wheel in wheels)
        {
            VehicleWheel vehicleWheel = wheel.GetComponent<VehicleWheel>();
            
            if (vehicleWheel == null)
                continue;

            Rigidbody wheelRigidbody = wheel.rigidbody;

            if (wheelRigidbody == null)
                continue;

            Vector2 previousLocalWheelPosition = GetPreviousLocalWheelPosition(worldToLocal, vehicleWheel);
            Vector2 localWheelPosition = GetLocalWheelPosition(worldToLocal, wheelRigidbody);
                        
            // is the wheel outside the track horizontally?
            if (localWheelPosition.x >= 0.0f && localWheelPosition.x <= linkLength)
            {
                if (bridgeController.preventsWheelsFromPassingThroughTracks)
                {
                    bool wheelPositionChanged = PreventWheelFromPassingThroughLink(wheelRigidbody, vehicleWheel.Radius,
                                                    linkNormal, 
                                                    previousLocalWheelPosition, localWheelPosition,
                                                    linkVelocity);

                    if (wheelPositionChanged)
                    {
                        // The wheel was moved, so its local position is recomputed before the
                        // force is read from it.
                        localWheelPosition = GetLocalWheelPosition(worldToLocal, wheelRigidbody);
                    }
                }


                // Force is taken from the wheel's penetration function of |y|; a value of zero or
                // less means no contact and nothing is applied.
                float forceFactor = vehicleWheel.GetBridgeTrackPenetrationForce(Mathf.Abs(localWheelPosition.y)) * bridgeController.GravityForAcceleration;

                if (forceFactor > 0.0f)
                {
                    Vector2 vehicleVelocity = BridgeController.CoordPlane(wheelRigidbody.velocity) - linkVelocity;

                    float verticalVelocity = Vector2.Dot(vehicleVelocity, linkNormal);

                    // Damping opposes the wheel's velocity along the normal relative to the link;
                    // for example, a relative speed of -2 along the normal with friction 0.5 gives
                    // +1 along the normal.
                    Vector3 groundFrictionForce = BridgeController.CoordWorld(linkNormal) * verticalVelocity * -vehicles.wheelSuspensionFriction;

                    vehicleWheel.HasGroundContact = true;
                    // Signed so the contact normal points toward the side the wheel centre lies
                    // on.
                    vehicleWheel.GroundContactNormal = linkNormal * Mathf.Sign(localWheelPosition.y);
                    vehicleWheel.groundContactCollision = null;
                                                            
                    // Signing the force makes the push act away from the link on whichever side
                    // the wheel is.
                    forceFactor *= Mathf.Sign(localWheelPosition.y);
                        
                    Vector3 normalForce = (Vector3) (localToWorld.GetColumn(1) * forceFactor * 2.0f);
                                        
                    float wheelMassPerWheel = vehicleWheel.GetVehicleMassPerWheel();
                    Vector3 totalForce = (normalForce + groundFrictionForce) * wheelMassPerWheel;
                                                
                    wheelRigidbody.AddForce(totalForce);
                    vehicleWheel.bridgeLinkNormalForce = totalForce.magnitude;


                    // Lever split: a wheel at x = 3 on a link of length 4 gives 0.75. Joint 1 then
                    // receives 75% of the reaction and joint 0 receives 25%, so the nearer joint
                    // carries more.
                    float xRatioToMass = localWheelPosition.x / linkLength;

                    // Reaction opposite to the wheel push, scaled by the vehicle's bridge mass per
                    // wheel and the ratio of bridge gravity to acceleration gravity.
                    Vector3 ownWheelForce = normalForce * -vehicleWheel.GetVehicleBridgeMassPerWheel() * bridgeController.GravityForBridgeForce / bridgeController.GravityForAcceleration;

                    // Length from the left up to the wheel
                    Vector3 force0 = ownWheelForce * xRatioToMass;

                    // Length from the right up to the wheel
                    Vector3 force1 = ownWheelForce * (1.0f - xRatioToMass);

                    GetJoint(0).AddForce_world(force1);
                    GetJoint(1).AddForce_world(force0);
                }                
            }
        }
    }

    Vector2 GetPreviousLocalWheelPosition(Matrix4x4 worldToLocal, VehicleWheel vehicleWheel)
    {
        // Halved like every other mapped point, so it compares with the link's length.
        return (Vector2) ( worldToLocal.MultiplyPoint3x4(vehicleWheel.previousPosition) / 2.0f );
    }

    Vector2 GetLocalWheelPosition(Matrix4x4 worldToLocal, Rigidbody wheelRigidbody)
    {
        return (Vector2)(worldToLocal.MultiplyPoint3x4(wheelRigidbody.position) / 2.0f);
    }
        
    /// <summary>
    /// First detects the centre crossing the link line between steps through a sign change of local
    /// y, where Mathf.Sign(0) counts as positive. Otherwise it tests for a centre closer than (1 -
    /// maxPassThroughRadiusRatio) times the radius. For example, radius 0.5 and ratio 0.2 give a
    /// limit of 0.4, so a distance of 0.3 is pushed out.
    /// </summary>
    bool PreventWheelFromPassingThroughLink(Rigidbody wheelRigidbody, float wheelRadius, Vector2 linkNormal, Vector2 previousLocalWheelPosition, Vector2 localWheelPosition, Vector2 linkVelocity)
    {
        bool fell_through = ( Mathf.Sign(previousLocalWheelPosition.y) != Mathf.Sign(localWheelPosition.y) );
        if (fell_through) 
        {
            FixPenetration(wheelRigidbody, wheelRadius, linkNormal, previousLocalWheelPosition, localWheelPosition, linkVelocity);
            return true;
        }
        
        float distanceFromCenter = Mathf.Abs(localWheelPosition.y);
        float minimumDistance = (1.0f - bridgeController.maxPassThroughRadiusRatio) * wheelRadius;
        float offset = minimumDistance - distanceFromCenter;

        bool intersects = (offset > 0.0f);
        if (intersects) 
        {
            FixIntersection(wheelRigidbody, linkNormal, localWheelPosition, linkVelocity, minimumDistance);
            return true;
        }

        return false;
    }
    
    /// <summary>
    /// normalSign is the direction the wheel travelled across the link. The move is -y minus
    /// normalSign times the radius; for example, y going from 0.2 to -0.1 with radius 0.5 gives
    /// normalSign -1 and a move of 0.6 back toward the starting side.
    /// </summary>
    void FixPenetration(Rigidbody wheelRigidbody, float wheelRadius, Vector2 linkNormal, Vector3 previousLocalWheelPosition, Vector3 localWheelPosition, Vector2 linkVelocity)
    {
        float normalSign = Mathf.Sign(localWheelPosition.y - previousLocalWheelPosition.y);
        float currentPenetration = -localWheelPosition.y;
        float radiusSign = -normalSign * wheelRadius;
        float move = currentPenetration + radiusSign;

        Vector3 normal3d = BridgeController.CoordWorld(linkNormal);
        wheelRigidbody.position += move * normal3d;
        
        CancelNormalVelocityComponent(wheelRigidbody, linkVelocity, normalSign * normal3d);
    }
    
    /// <summary>
    /// Pushes the wheel outward on its current side by the missing distance plus a margin of 0.01,
    /// then removes its approach speed.
    /// </summary>
    void FixIntersection(Rigidbody wheelRigidbody, Vector2 linkNormal, Vector2 localWheelPosition, Vector2 linkVelocity, float minimumDistance)
    {
        float penetration = minimumDistance - Mathf.Abs(localWheelPosition.y);
        Vector3 normal3d = BridgeController.CoordWorld(linkNormal) * Mathf.Sign(localWheelPosition.y);
        wheelRigidbody.position += (penetration + 0.01f) * normal3d;
        
        CancelNormalVelocityComponent(wheelRigidbody, linkVelocity, normal3d);
    }
    
    /// <summary>
    /// Keeps only the tangential part of the wheel velocity relative to the link. Vector3.Project
    /// ignores the normal's sign, so the normal may point either way. For example, a wheel velocity
    /// of (3,-2,0) with normal (0,1,0) and a still link becomes (3,0,0).
    /// </summary>
    static void CancelNormalVelocityComponent(Rigidbody wheelRigidbody, Vector2 linkVelocity, Vector3 normal3d)
    {
        Vector3 linkVelocity3d = new Vector3(linkVelocity.x, linkVelocity.y, 0.0f);
        Vector3 relativeWheelVelocity = wheelRigidbody.velocity - linkVelocity3d;
        Vector3 relativeWheelVelocityInNormal = Vector3.Project(relativeWheelVelocity, normal3d);
        Vector3 newRelativeWheelVelocity = relativeWheelVelocity - relativeWheelVelocityInNormal;
        wheelRigidbody.velocity = newRelativeWheelVelocity + linkVelocity3d;
    }

    /// <summary>
    /// Only vehicle-layer hits on unbroken links count. The vehicle mass comes from a Vehicle
    /// component under the hit object's root, or else from the hit rigidbody. Only the first
    /// contact point is used, halved into link-local units, and it must fall between the joints.
    /// </summary>
    void OnCollisionEnter(Collision c)
    {
        if (bridgeController == null)
        {
            return;
        }

        if (c.gameObject.layer == LayerMask.NameToLayer("Vehicle") && !IsBroken())
        {
            // zero mass impulse simulation for visible cars having no rigidbodies                       
            float vehicleMass;

            Vehicle vehicleComponent = c.transform.root.GetComponentInChildren<Vehicle>();
                
            // visible vehicle check is inefficient here, so we do that only here
            if (vehicleComponent)
            {
                vehicleMass = vehicleComponent.vehicleBridgeMass;
            }
            else
            {
                vehicleMass = c.gameObject.rigidbody.mass;
            }

            // convert collision relative velocity to a force vector

            Matrix4x4 localToWorld = _GetLocalWorldUnitMatrix();
            Matrix4x4 worldToLocal = localToWorld.inverse;
            float linkLength = GetLength();
            Vector3 localPos = worldToLocal.MultiplyPoint3x4(c.contacts[0].point) / 2.0f;

            // does the point lie between both joints horizontally?
            if (localPos.x >= 0.0f && localPos.x <= linkLength)
            {
                // objective is to transform worldGrooveForce into two forces attached to both joints. worldGrooveForce points in the direction of the joints that is perpenticular to _GetLengthVector().
                Vector3 worldGrooveForce = c.relativeVelocity * vehicleMass * bridgeController.VehicleBridgeCollisionForceFactor;
                Vector3 worldDirection = Vector4Helper.XYZ(localToWorld.GetColumn(0));
                Vector3 worldDirectionForce = Vector3.Project(worldGrooveForce, worldDirection);

                // prevent wheel spinning excessively by decreasing horizontal forces
                worldGrooveForce -= worldDirectionForce * (1.0f - bridgeController.vehicleTrackCollisionParallelForceFactor);
                
                // Lever split: a contact at x = 1 on a link of length 4 sends 25% to joint 1 and
                // 75% to joint 0.
                float factorJoint1 = localPos.x / linkLength;
                Vector3 force1 = worldGrooveForce * factorJoint1;
                Vector3 force0 = worldGrooveForce * (1.0f - factorJoint1);

                // on collision, the rigidbody attached to the wheel must dominate the joint attached to the chain
                GetJoint(0).AddImpulse_world(force0);
                GetJoint(1).AddImpulse_world(force1);
            }

        } 
    }

    // internal
    // updates position and scale of geometry object
	protected void _UpdateGeometryTransform() {
		// Uses the joint rigidbody positions, which may differ from GetCurrentPos during
		// simulation.
		Vector2 from = GetJoint(0).GetCurrentRigidbodyPos ();
		Vector2 to = GetJoint(1).GetCurrentRigidbodyPos ();
		
		_UpdateGeometryTransform (_transform, from, to);

		geometryScaleX = _transform.localScale.x;
	}
	
	protected void _ScaleRenderObjUCoord(Renderer renderObj, float scaleU) {
		textureScaleU = scaleU;
		
		// Batchable links keep shared materials, so per-material tiling is skipped.
		if(isBatchable) {
			return;
		}
		
		foreach(Material material in renderObj.materials) 
		{
			_ScaleMaterialUCoord(material, scaleU);
		}
	}
	protected void _ScaleMaterialUCoord(Material material, float scaleU) {
		// Changes only U, leaving V tiling untouched.
		Vector2 uvScale = material.mainTextureScale;
		uvScale.x = scaleU;
		material.mainTextureScale = uvScale;
	}
	
	// scales renderObj uv coordinate so repeated texture looks fine (horizontally only).
	protected void _UpdateGeometryTransform(Transform geometryObj, Vector2 from, Vector2 to) {
        // The skip applies only to this link's own transform and only when both ends moved less
        // than the threshold; other geometry objects are always updated.
        float updateThreshold = 0.01f;

		// if nothing has changed, skip update
		if(geometryObj == _transform && 
			Vector2.Distance(from, _lastGeometryUpdatePosFrom) < updateThreshold && 
			Vector2.Distance(to, _lastGeometryUpdatePosTo) < updateThreshold) {
			return;
		}
		
		_lastGeometryUpdatePosFrom = from;
		_lastGeometryUpdatePosTo = to;
		
		// translate & rotate
		Vector2 vec = to - from;
		float len = vec.magnitude;
		
		// Rounds to whole tiles, then divides by the tile count; for example, length 5.2 with tile
		// length 1 and count 2 gives 5 / 2 = 2.5.
		float scaleU = (float)Mathf.RoundToInt(len/MaterialTileWorldLength) / MaterialTileCount;
        _ScaleRenderObjUCoord(geometryObj.gameObject.renderer, scaleU);
		
		Vector3 pivot = BridgeController.CoordWorld(from);
		pivot.z = geometryObj.localPosition.z;
		geometryObj.localPosition = pivot;

		// The mesh is scaled to twice the plane length, which matches the halving of world-local
		// coordinates elsewhere in this class.
		float scaleX = len * 2.0f;
		geometryObj.localScale = new Vector3(scaleX, geometryObj.localScale.y, geometryObj.localScale.z);
					
		// For a vector of (0,1) the angle is 90 degrees, which is applied as a z rotation of -90.
		float rad = Mathf.Atan2(vec.y, vec.x);
		// Quaternion.Euler expects degrees
		geometryObj.localRotation = Quaternion.Euler(0, 0, -Mathf.Rad2Deg*( rad ));
 	}

	public bool IsBroken()
	{
		return this._isBroken;
	}
	/// <summary>
	/// Returns half of how much shorter the link currently is than its rest length; for example,
	/// rest 4 and current 3 give 0.5. GetLength is not refreshed here, so it reflects the last
	/// computed length vector.
	/// </summary>
	public float ComputeParabolaStrength()
	{
		// only non-broken lines can have parabole properties
		if (this.IsBroken())
		{
			return 0.0f;
		}

		// else: use actual value
		float l = this._length - this.GetLength();
		if (l > 0.0f)
		{
			return l*0.5f;
		}
		else
		{
			return 0.0f;
		}
	}
	/// <summary>
	/// Pools the object and then unregisters it. When OnDestroyEx later calls _OnDestroy again,
	/// bridgeController is already null and unregistering is skipped.
	/// </summary>
	public void Destroy()
	{
		ObjectPoolController.Destroy (this.gameObject);
		
		_OnDestroy ();
	}
	
	public bool IsValid()
	{
        return bridgeController != null && _IsInit;
	}
	
	/// <summary>
	/// Once the controller is cleared, FixedUpdate, PhysicsUpdate, GetForce, Break and collision
	/// handling all return early.
	/// </summary>
	protected void _OnDestroy()
	{
		if (bridgeController != null)
		{
            bridgeController.UnregisterLink(this);
		}
		
		bridgeController = null;
	}
	
	protected override void OnDestroyEx () 
	{
		this._OnDestroy ();
	}
	

	/// <summary>
	/// Order matters: the spawn velocity is read from the joints before DetachJoints nulls them.
	/// The random spin scales with length squared; for example, length 2 allows a z impulse of up
	/// to ±8, while x and y stay within ±0.2.
	/// </summary>
	public void Break()
	{	
		if (bridgeController == null)
		{
			return;
		}

		AudioController.Play ("LinkBreak", this._transform);
		
		this.EnableRigidbody(true);
		
		this._rigidbody.velocity = BridgeController.CoordWorld((GetJoint(0).GetVelocity() + GetJoint(1).GetVelocity())*0.5f);
		this.DetachJoints();
        this.EnableCollision(true);
		float length = this._length;
		
		float torque = 2.0f*length*length;
		float angVel = 0.2f;
		this._rigidbody.AddTorque(
			new Vector3(
			    Random.Range(-angVel, angVel),
			    Random.Range(-angVel, angVel),
				Random.Range(-torque, torque)), ForceMode.Impulse);

		this._isBroken = true;
		this._brokenAtTime = Time.fixedTime;
		
		bridgeController._NotifyBridgeLinkBroken(this);
	}
	/// <summary>
	/// Each attached joint is told to drop this link, and both slots are cleared even if one was
	/// already empty.
	/// </summary>
	public void DetachJoints()
	{
		for (int i = 0; i < 2; i++)
		{
			BridgeJoint j = this._joints[i];
			
			if (j)
			{
				j.DetachLink(this);
			}
			
			_joints[i] = null;
		}
	}	
	/// <summary>
	/// Index must be 0 or 1; after DetachJoints the result is null.
	/// </summary>
	public BridgeJoint GetJoint(int index)
	{
	    return this._joints[index];
	}
	public Vector2 GetJointPosition(int index)
	{
		return this._joints[index].GetCurrentPos();
	}

	/// <summary>
	/// Recomputed from the joints' current positions once per fixed time, so it needs both joints
	/// attached whenever the time has changed.
	/// </summary>
	public Vector2 GetLengthVector()
	{
		if (_lastLengthVectorUpdateTime != Time.fixedTime)
		{
			_ComputeLengthVector();
		}
		return _currentLengthVector;
	}
	private void _ComputeLengthVector()
	{
		_currentLengthVector = GetJointPosition(1) - GetJointPosition(0);
		_lastLengthVectorUpdateTime = Time.fixedTime;
	}
	
	/// <summary>
	/// For an unbroken link this is the cached vector magnitude, which stays stale until
	/// GetLengthVector or Init refreshes it.
	/// </summary>
	public float GetLength()
	{
		if (IsBroken())
		{
			// precompute value for performance
			return _length;
		}
		return _currentLengthVector.magnitude;
	}
	
	/// <summary>
	/// Joint 1 receives the force along joint 0 to joint 1 and joint 0 its negation, so the pair
	/// sums to zero. A joint not on this link is logged and gets zero.
	/// </summary>
	public Vector2 GetForce( BridgeJoint joint )
	{
		if (bridgeController == null)
		{
			return Vector2.zero;
		}
		
		// update force once per update
		if (_lastForceUpdateTime < Time.fixedTime)
		{
			_lastForce = this._ComputeForce();
			_lastForceUpdateTime = Time.fixedTime;
		}
		
		// sanity check
		int ji = this._GetJointIndex(joint);
		if (ji < 0)
		{
			Debug.LogError("invalid joint in GetForce");
			return new Vector2(0.0f,0.0f);
		}
		
		// return the right value
		if (ji == 0)
		{
			return -_lastForce;
		}
		else
		{
			return _lastForce;
		}
	}
	// returns the force each joint experience
	private Vector2 _ComputeForce()
	{
		// A broken link carries no load.
		if (IsBroken())
		{
			return new Vector2(0.0f,0.0f);
		}
			
		// else compute force vector
		Vector2 f = this.GetLengthVector();
		float lenActual = f.magnitude;
		
		// early exit for invalid values
		if (lenActual == 0.0f)
		{
			Debug.LogError("Link with length 0");
			// f is the zero vector here, so zero force is returned.
			return f;
		}
		
		// Given both rest and current length, so the controller decides stretch versus
		// compression.
		float forceValue = bridgeController.ComputeLinkForce (this.LinkType, this._length, lenActual);

        // extrapolate this information to a force
        Vector2 pressNormalized = f / lenActual;
		
		return pressNormalized * forceValue;
	}
	private int _GetJointIndex(BridgeJoint joint)
	{
		if (joint == this._joints[0])
		{
			return 0;
		}
		else if (joint == this._joints[1])
		{
			return 1;
		}
		return -1;
	}
	
	public float GetBreakFactor()
	{
		return _lastBreakFactor;
	}
	
	// internal
    // computes result in MN
	private float _ComputeBreakFactor()
	{
		// Both joints get forces of equal magnitude, so joint 0 suffices; for example, a force of
		// 50 against a break force of 100 gives 0.5.
		BridgeJoint j = this.GetJoint(0);
		if (j == null)
		{
			return 0.0f;
		}
		
		// we only need the length
		return this.GetForce(j).magnitude / bridgeController.GetBreakForce(this._linkType);
	}
	private void _UpdateLastBreakFactor()
	{
		if (bridgeController.isSimulationRunning)
		{
			float newBreakFactor = this._ComputeBreakFactor();

			float breakFactorWeight = bridgeController.LinkForceSmoothFactor;
            float breakFactorWeightColor = bridgeController.LinkForceSmoothFactorColor;

            // Weighted running average; for example, weight 3, previous 0.8 and new 1.6 give (2.4
            // + 1.6) / 4 = 1.0. A single spike therefore has to persist over several steps before
            // it exceeds 1.
            _lastBreakFactor = (_lastBreakFactor*breakFactorWeight + newBreakFactor) / (breakFactorWeight + 1.0f);
            bridgeLinkColor.lastBreakFactorColor = (bridgeLinkColor.lastBreakFactorColor * breakFactorWeightColor + newBreakFactor) / (breakFactorWeightColor + 1.0f);
		}
		else
		{
			// Outside simulation both factors reset, so a new run starts unloaded.
			_lastBreakFactor = 0.0f;
			bridgeLinkColor.lastBreakFactorColor = 0.0f;
		}
    }

    /// <returns>wooden link costs in gold</returns>
    internal int GetCosts()
    {
		if(bridgeController == null) {
			return 0;
		}
		
        float unitCostPerMeter = 0.0f;

        switch (this.LinkType)
        {
            case BridgeLinkType.Wood:
                unitCostPerMeter = bridgeController.Wood_Costs;
                break;
            case BridgeLinkType.Steel:
                unitCostPerMeter = bridgeController.Steel_Costs;
                break;
            case BridgeLinkType.Cable:
                unitCostPerMeter = bridgeController.Cable_Costs;
                break;
            default:
                break;
        }
        // Length plus one meter times unit cost, rounded, then floored to a multiple of 50 by
        // integer division; for example, 30 per meter at length 4.5 gives 165, which becomes 150.
        // Any other link type costs 0.
        return Mathf.RoundToInt((unitCostPerMeter * (_length +1))) / 50 * 50;
    }
	
	public bool IsPositionBlocked(Vector2 pos, float radius) {
		
		// This runs first and refreshes the length vector, so the GetLength bound below uses this
		// step's length.
		Vector2 localPos = TransformToLocalCoords(pos);
		
		// some error margin is needed, because on map borders the length variable is sometimes slightly different from the actual length (i.e. 9.9999 vs. 10)
		float margin = 0.01f;
		
		// standard rectangular box collision
		if(localPos.x >= -margin && localPos.x < GetLength() + margin && Mathf.Abs(localPos.y) <= radius + margin) {
			return true;
		}

		return false;
	}
	
	/// <summary>
	/// Plays the collision sound only while the link is still registered with a controller.
	/// </summary>
	void OnCollisionEnter(){
		if(bridgeController != null) {
			bridgeController.PlayCollisionSound(this, "LinkCollision");
		}
	}
	
	/// <summary>
	/// Matches current joint positions against the saved ends in either orientation, using the
	/// controller's position tolerance.
	/// </summary>
	internal bool Approximates (BridgeLinkSaveData linkSaveData)
	{
		Vector2 selfPosFrom = GetJoint(0).GetCurrentPos();
		Vector2 selfPosTo = GetJoint(1).GetCurrentPos();
		Vector2 savedPosFrom = linkSaveData.posFrom;
		Vector2 savedPosTo = linkSaveData.posTo;
		return  (BridgeController.AreJointPositionsTheSame(selfPosFrom , savedPosFrom)&&
				 BridgeController.AreJointPositionsTheSame(selfPosTo   , savedPosTo)) ||
				(BridgeController.AreJointPositionsTheSame(selfPosFrom , savedPosTo)&&
				 BridgeController.AreJointPositionsTheSame(selfPosTo   , savedPosFrom));
	}

    /// <summary>
    /// Forwards to the color component, which owns the vertex colors.
    /// </summary>
    public void ResetVertexColor()
    {
        bridgeLinkColor.ResetVertexColor();
    }
}
